/*
 * The culture groups of a localization provider.
 */
using System.Collections.ObjectModel;

internal sealed class TranslationStore : Collection<CultureGroup>
{
}
