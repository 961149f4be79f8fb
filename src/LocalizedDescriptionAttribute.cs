using System;
using System.ComponentModel;
using Lorvirix.Globalization;

/// <summary>
/// Description attribute with localized text.
/// </summary>
[AttributeUsage(AttributeTargets.All)]
internal sealed class LocalizedDescriptionAttribute : DescriptionAttribute
{
    /// <summary>
    /// Initializes a new instance of the <see cref="LocalizedDescriptionAttribute"/> class.
    /// </summary>
    /// <param name="description">Description text.</param>
    public LocalizedDescriptionAttribute(string description)
        : base(description)
    {
    }

    /// <summary>
    /// Gets the localized description.
    /// </summary>
    public override string Description
    {
        get
        {
            return LocalizationManager.Localize(base.Description, null);
        }
    }
}
