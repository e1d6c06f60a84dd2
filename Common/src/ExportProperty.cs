#nullable enable

using System;

namespace Common
{
/// <summary>
/// This defines the property name used in the export/import of a user account response with the UserController Response class
/// </summary>
[Serializable]
[AttributeUsage ( AttributeTargets.Property )]
public class ExportProperty : Attribute
{
    /// <summary>
    /// Order to dump layer items in 
    /// </summary>
    public int Order { get; set; }

    /// <summary>
    /// Name to map to layer item for
    /// </summary>
    public string? Name { get; set; }
}
}
