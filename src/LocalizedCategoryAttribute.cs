/*
 * A category attribute, usable on any target, whose shown name is its text passed through
 * LocalizationManager.Localize.
 */
using System;
using Lorvirix.Globalization;

[AttributeUsage(AttributeTargets.All)]
internal sealed class LocalizedCategoryAttribute : System.ComponentModel.CategoryAttribute
{
    public LocalizedCategoryAttribute(string category)
        : base(category)
    {
    }

    protected override string GetLocalizedString(string value)
    {
        return LocalizationManager.Localize(value);
    }
}
