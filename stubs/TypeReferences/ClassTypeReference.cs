// Stand-in for the TypeReferences package's TypeReferences.ClassTypeReference (the package is not available here).
using System;

namespace TypeReferences
{
    /// <summary>A serializable reference to a class type, kept as its assembly-qualified name.</summary>
    [Serializable]
    public class ClassTypeReference
    {
        private string typeName = "";

        public ClassTypeReference()
        {
        }

        public ClassTypeReference(Type type)
        {
            Type = type;
        }

        /// <summary>The referenced type; null when none is set or the name no longer resolves.</summary>
        public Type Type
        {
            get { return typeName == "" ? null : Type.GetType(typeName); }
            set { typeName = value == null ? "" : value.AssemblyQualifiedName; }
        }

        public static implicit operator Type(ClassTypeReference typeReference)
        {
            return typeReference.Type;
        }

        public static implicit operator ClassTypeReference(Type type)
        {
            return new ClassTypeReference(type);
        }
    }
}
