/*
 * Declares a variable contract whose typed value is a string.
 */
using UnityEngine;

namespace SageInternal
{
    public interface ISageStringVariable : ISageVariable, ISageConfigOwner
    {
        string Value { get; set; }
    }
}
