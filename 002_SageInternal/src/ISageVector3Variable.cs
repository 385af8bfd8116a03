/*
 * Declares a variable contract whose typed value is a Vector3.
 */
using UnityEngine;

namespace SageInternal
{
    public interface ISageVector3Variable : ISageVariable, ISageConfigOwner
    {
        Vector3 Value { get; set; }
    }
}
