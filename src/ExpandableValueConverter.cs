/*
 * Lets the property grid expand the value of a setting into its own properties.
 */
using System.ComponentModel;

internal sealed class ExpandableValueConverter : ExpandableObjectConverter
{
}
