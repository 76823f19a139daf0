using UnityEngine;

/// <summary>
/// Very simple script that displays a list of languages you can choose from.
/// </summary>

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Start ()
	{
		mList = GetComponent<UIPopupList>();

		if (Localization.knownLanguages != null)
		{
			mList.items.Clear();

			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
				mList.items.Add(Localization.knownLanguages[i]);

			// The popup opens on the current language. This is set before the handler below is
			// attached.
			mList.value = Localization.language;
		}
		EventDelegate.Add(mList.onChange, OnChange);
	}

	void OnChange ()
	{
		// Changing Localization.language switches the active language for all localized text.
		Localization.language = UIPopupList.current.value;
	}
}
