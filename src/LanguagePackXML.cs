/*
 * Defines the XML shape of a translation pack: a langName attribute and an All list of TextData
 * entries, each with a key attribute and a value element.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;


public class LanguagePackXML {
	[XmlAttribute("langName")]
	public string langName;
	[XmlArray("All"), XmlArrayItem("TextData")]
	public List<TextData> all;
}

public class TextData
{
	[XmlAttribute("key")]
	public string key;
	public string value;
	
	public TextData()
	{
		key = string.Empty;
		value = string.Empty;
	}
	
	public TextData(string key, string value)
	{
		this.key = key;
		this.value = value;
	}
}
