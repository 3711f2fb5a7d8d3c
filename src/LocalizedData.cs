/*
 * Serializable pair of a source text and its localized text.
 */
using System;
[Serializable]
public class LocalizedData
{
    public string text;
    public string localizedText;
}
