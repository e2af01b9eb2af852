// Namespaces that files import (Grid.cs: Enums, SceneLoader; DishWasher.cs: TelrinexUtils) but take
// nothing from: every type those files use is global. Declared here, empty, so the imports resolve.

namespace Enums
{
}

namespace SceneLoader
{
}

namespace TelrinexUtils
{
}
