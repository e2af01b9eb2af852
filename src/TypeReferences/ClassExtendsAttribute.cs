using System;
using UnityEngine;

namespace TypeReferences
{
#if UNITY_EDITOR
    using UnityEditor;
#endif

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ClassExtendsAttribute : ClassTypeConstraintAttribute
    {
        public ClassExtendsAttribute()
        {
        }

        public ClassExtendsAttribute(Type baseType)
        {
            BaseType = baseType;
        }

        public Type BaseType
        {
            get;
            private set;
        }

        public override bool IsConstraintSatisfied(Type type)
        {
            // Without a base type (the parameterless constructor) only the base constraint applies.
            return base.IsConstraintSatisfied(type)
                   && (BaseType == null
                   || (BaseType.IsAssignableFrom(type) && type != BaseType));
        }
    }
}
