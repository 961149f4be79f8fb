/*
 * A display name attribute whose shown name is its text passed through LocalizationManager.Localize
 * on each read, so that it follows the chosen language.
 */
using System;
using System.ComponentModel;
using Lorvirix.Globalization;

[AttributeUsage(AttributeTargets.All)]
internal sealed class LocalizedDisplayNameAttribute : DisplayNameAttribute
{
    public LocalizedDisplayNameAttribute(string displayName)
        : base(displayName)
    {
    }

    public override string DisplayName
    {
        get
        {
            return LocalizationManager.Localize(DisplayNameValue);
        }
    }
}
