using UnityEngine;

/// <summary>
/// Marks a field that the inspector shows but does not let change.
/// </summary>
public class ReadOnlyAttribute : PropertyAttribute
{
}
