using System;

/// <summary>
/// Names the persisted data of a data class.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class RawDataAttribute : Attribute
{
    public string Name { get; private set; }

    public RawDataAttribute(string name)
    {
        Name = name;
    }
}
