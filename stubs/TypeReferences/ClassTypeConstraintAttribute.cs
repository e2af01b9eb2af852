// Stand-in for the TypeReferences package's TypeReferences.ClassTypeConstraintAttribute (the package is not available here).
using System;
using UnityEngine;

namespace TypeReferences
{
    /// <summary>Base of the attributes that limit which classes a ClassTypeReference field may hold.</summary>
    public abstract class ClassTypeConstraintAttribute : PropertyAttribute
    {
        /// <summary>Whether the type may be chosen; abstract classes cannot be instantiated, so they are not.</summary>
        public virtual bool IsConstraintSatisfied(Type type)
        {
            return !type.IsAbstract;
        }
    }
}
