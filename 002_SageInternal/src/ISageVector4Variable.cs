/*
 * Declares a variable contract whose typed value is a Vector4.
 */
using UnityEngine;

namespace SageInternal
{
    public interface ISageVector4Variable : ISageVariable, ISageConfigOwner
    {
        Vector4 Value { get; set; }
    }
}
