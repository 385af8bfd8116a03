/*
 * Declares a variable contract whose typed value is a Vector2.
 */
using UnityEngine;

namespace SageInternal
{
    public interface ISageVector2Variable : ISageVariable, ISageConfigOwner
    {
        Vector2 Value { get; set; }
    }
}
