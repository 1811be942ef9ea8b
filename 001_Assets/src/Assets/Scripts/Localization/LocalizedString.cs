using System;
using I2.Loc;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;
using UnityEngine.Serialization;
using System.Linq.Expressions;

/// <summary>
/// This is a wrapper for a String with built-in support for localization.
/// 
/// By wrapping all displayed text in a LocalizedString, we can be sure that it has been explicitly decided if
/// the text should be localized or not.
///
/// *** Why isn't this just a wrapper for a Term object (i.e. TermData)? ***
/// The Term class has no native constructor, all instances are created from the class deserializer. We would
/// be confined to the way Term data is serialized using the I2 tools, and could not serialize the data the way
/// we want to. For example, rather than have TermData bloat, it'd be far more efficient to simply check if 
/// something is equal to "[unlocalized]" in code (instead of having booleans everywhere in TermData). Since we're
/// using that string more it'd also be more efficient to have a const in code than serialize it everywhere.
/// </summary>
[Serializable]
public struct LocalizedString : IEquatable<LocalizedString>
{
	/// <summary>
	/// The actual term used to look up localized values if the text is marked as localized,
	/// or the text itself if it isn't supposed to be localized.
	/// </summary>
	[SerializeField]
	[FormerlySerializedAs("localizationTerm")]
	private string value;
	
	/// <summary>
	/// Marks the localized string as untranslatable. This is used to display text that
	/// needs to be localized, but hasn't been yet. Otherwise it uses the local term.
	///
	/// If a string hasn't been explicitly marked either way, something is wrong.
	/// </summary>
	[SerializeField]
	private bool isUnlocalized;

	/// <summary>
	/// Contains all the information about the localization term, including translations.
	/// </summary>
	public TermData TermData
	{
		// This is null for unlocalized strings, so callers must handle a null TermData.
		get { return isUnlocalized ? null : LocalizationManager.GetTermData(value); }
	}

	/// <summary>
	/// Retrieves the localized translation written in the currently selected language.
	/// </summary>
	public string Value
	{
		// The empty check comes first, so an empty value returns empty even when unlocalized,
		// without the editor asterisks.
		get
		{
			// Catch empty strings
			if (string.IsNullOrEmpty(value))
			{
				return string.Empty;
			}
			
			// Return the local term if not explicitly a localized string
			if (isUnlocalized)
			{
				// Append asterisks in the editor to signify a potential problem
				return Application.isEditor ? value + "***" : value;
			}
			
			// Look up the translation
			string translation = ScriptLocalization.Get(value);
			
			// If there was an error, warn the designer, and return the term
			if (string.IsNullOrEmpty(translation))
			{
				// A missing translation shows the fixed placeholder rather than the term. The term
				// appears only in the warning.
				PDLogger.LogWarningFormat("Term '{0}' not found in language '{1}'.", value, LocalizationManager.CurrentLanguage);
				return "<Term Not Found>";
			}
			
			// Return the localized translation
			return translation;
		}
	}
	
	/// <summary>
	/// Displays a readable version of the string for debug purposes.
	/// </summary>
	public override string ToString()
	{
		if(string.IsNullOrEmpty(value))
		{
			return "<Empty>";
		}
		if (isUnlocalized)
		{
			return "Unlocalized: " + value;
		}
		// Admittedly this could be much shorter, but this way we can tell the difference between
		// a term and a translation.
		return string.Format("Term: '{0}'; Translation: '{1}'", value, Value);
	}

	/// <summary>
	/// Gets the name of the value field so that you don't have to hard code strings.
	/// </summary>
	public static string ValueName
	{
		// An expression tree is built on every access to read the field's name without a literal,
		// so renaming the field keeps this in step.
		get { return ((Expression<Func<string>>)(() => (new LocalizedString()).value)).GetMemberName(); }
	}

	/// <summary>
	/// Determines if each instance has the same value.
	/// </summary>
	public bool Equals(LocalizedString other)
	{
		return this == other;
	}
	
	/// <summary>
	/// Determines if this object is the same as another object. If that object is also a LocalizedString,
	/// it performs a more specialized comparison.
	/// </summary>
	public override bool Equals(object other)
	{
		return other is LocalizedString && this == (LocalizedString)other;
	}

	/// <summary>
	/// Assigns a unique integer to a specific object value.
	/// </summary>
	public override int GetHashCode()
	{
		// This matches ==, so an equal value and flag give equal hashes. A null value and an empty
		// one compare unequal, though Value shows both as empty.
		return (value != null ? value.GetHashCode() : 0) + isUnlocalized.GetHashCode();
	}
	
	/// <summary>
	/// Determines if two objects have the same value.
	/// </summary>
	public static bool operator ==(LocalizedString x, LocalizedString y)
	{
		// String == is ordinal and case-sensitive, so terms that differ only in case are different
		// strings.
		return x.value == y.value && x.isUnlocalized == y.isUnlocalized;
	}
	
	/// <summary>
	/// Determines if two objects have different values.
	/// </summary>
	public static bool operator !=(LocalizedString x, LocalizedString y)
	{
		return !(x == y);
	}
}
