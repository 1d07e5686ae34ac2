/*
 * Loads, edits and saves translation packs kept as XML text assets, one file per LangCode value.
 * Deserialize fills container for currentLang, the list helpers change container.all in place, and
 * Serialize writes it back; CompareAll works across all languages at once.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class LangBase : MonoBehaviour {

	private const string path = "Translations/Language_{0}";
	/// <summary>
	/// Points at the same files the Resources path loads, so what Serialize writes is what
	/// Deserialize later reads.
	/// </summary>
	private const string savePath = "Assets/Resources/Translations/Language_{0}.xml";

	public LangCode currentLang;
	public LanguagePackXML container;
	
	public void Deserialize()
	{
		// With no asset for the language, asset is null and reading its bytes throws.
		TextAsset asset = (TextAsset)Resources.Load(string.Format(path, currentLang.ToString()), typeof(TextAsset));
		XmlSerializer serializer = new XmlSerializer(typeof(LanguagePackXML));
		XmlReader xr = XmlReader.Create(new MemoryStream(asset.bytes));
		container = (serializer.Deserialize(xr)) as LanguagePackXML;	
		xr.Close();
	}
	
	public void Serialize()
	{
		XmlSerializer serializer =
    		new XmlSerializer(typeof(LanguagePackXML));
  		// FileMode.Create replaces any existing file.
  		FileStream fs = new FileStream(string.Format(savePath, currentLang.ToString()), FileMode.Create);
		StreamWriter writer = new StreamWriter(fs, Encoding.UTF8);
  		serializer.Serialize(writer, container);
  		writer.Close();
		Debug.LogWarning("Serialized");
	}
	
	public void SortByName()
	{
		container.all = container.all.OrderBy(o=> o.key).ToList();
	}
	
	public void AddElementToBase()
	{
		container.all.Add(new TextData());
	}
	
	/// <summary>
	/// Swaps with a neighbour: index 3 with down true swaps entries 3 and 4. Index 0 moving up, or
	/// the last entry moving down, throws.
	/// </summary>
	public void MoveElement(int index, bool down = false)
	{
		TextData t = container.all[index];
		int offset = down ? 1 : -1;
		container.all[index] = container.all[index + offset];
		container.all[index + offset] = t;
	}
	
	public void RemoveElement(int index)
	{
		container.all.Remove(container.all[index]);
	}
	
	public void CompareAll()
	{
		//Initial
		LanguagePackXML[] xml = new LanguagePackXML[System.Enum.GetValues(typeof(LangCode)).Length];
		
		// The cast from i assumes LangCode values run from 0 without gaps.
		for(int i = 0; i < System.Enum.GetValues(typeof(LangCode)).Length; i++)
		{
			LangCode l = (LangCode)i;
			TextAsset asset = (TextAsset)Resources.Load(string.Format(path, l.ToString()), typeof(TextAsset));
			XmlSerializer serializer = new XmlSerializer(typeof(LanguagePackXML));
			XmlReader xr = XmlReader.Create(new MemoryStream(asset.bytes));
			xml[i] = (serializer.Deserialize(xr)) as LanguagePackXML;	
			xr.Close();
		}
		//Comparing
		for(int i = 0; i < xml.Length - 1; i++)
		{
			// Keys of pack i missing from pack i+1 are appended with pack i's value. Since pack
			// i+1 is filled before it is compared with i+2, a key only in the first pack reaches
			// every later pack, while a key only in a later pack never goes back to earlier ones.
			for(int j = 0; j < xml[i].all.Count; j++)
			{
				bool found = false;
				for(int k = 0; k < xml[i + 1].all.Count; k++)
				{
					if(xml[i].all[j].key == xml[i + 1].all[k].key)
					{
						found = true;
					}
				}
				if(!found)
				{
					xml[i + 1].all.Add(new TextData(xml[i].all[j].key, xml[i].all[j].value));
					Debug.LogWarning("Added " + xml[i].all[j].key + " in " + ((LangCode)(i + 1)));
				}
			}
		}
		//Saving
		for(int i = 0; i < xml.Length; i++)
		{
			// Every pack is rewritten, changed or not.
			LangCode l = (LangCode)i;
			XmlSerializer serializer = new XmlSerializer(typeof(LanguagePackXML));
			FileStream fs = new FileStream(string.Format(savePath, l.ToString()), FileMode.Create);
			StreamWriter writer = new StreamWriter(fs, Encoding.UTF8);
			serializer.Serialize(writer, xml[i]);
			writer.Close();
		}
	}
	
	public void SetScriptToTexts()
	{
		TextMesh[] texts = Object.FindObjectsOfType<TextMesh>();
		foreach(TextMesh t in texts)
		{
			if(t.GetComponent<TextTranslationScript>() == null)
			{
				t.gameObject.AddComponent<TextTranslationScript>();
				Debug.LogWarning("Added to " + t.name);
			}
		}
	}
}
