/*
 * On Awake, picks one of five per-language strings by the system language, or by testLanguage when
 * forceTest is set. It writes that string by reflection into the public field named targetField on
 * targetComponent, then disables itself.
 */
using UnityEngine;
using System;
using System.Reflection;

public class XTLocalize : MonoBehaviour
{
	public Component targetComponent;
	public string targetField;

	[HideInInspector]
	public bool forceTest = false;
	[HideInInspector]
	public SystemLanguage testLanguage;

	public string english;
	public string spanish;
	public string french;
	public string german;
	public string italian;

	void Awake()
	{
		// Make self not editable
		this.hideFlags = HideFlags.NotEditable;

		if (!this.enabled)
			return;

		SystemLanguage sysLan = forceTest ? this.testLanguage : Application.systemLanguage;

		switch (sysLan)
		{
		case SystemLanguage.English:
			this.Localize(this.english);
			break;

		case SystemLanguage.Spanish:
			this.Localize(this.spanish);
			break;

		case SystemLanguage.French:
			this.Localize(this.french);
			break;
		
		case SystemLanguage.German:
			this.Localize(this.german);
			break;
		
		case SystemLanguage.Italian:
			this.Localize(this.italian);
			break;
		}

		this.enabled = false;
	}

	private void Localize(string localization)
	{
		// A null or empty translation keeps the target's current value, as does any language
		// without a case above.
		if (localization == null || localization.Length == 0)
			return;

		Type type = this.targetComponent.GetType();
		// The named field must be public and accept a string.
		FieldInfo fi = type.GetField(this.targetField);
		fi.SetValue(this.targetComponent, localization);
	}

	// Update is called once per frame
	void Update () 
	{
	
	}
}
