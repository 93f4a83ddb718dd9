// Stand-in for the studio framework: a manager whose public fields come from Resources/XML/<T>.xml.
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public abstract class ST_XMLSingleton<T> : MonoBehaviour where T : ST_XMLSingleton<T>
{
	protected abstract void Initialize();

	private void Awake()
	{
		XmlDocument aDocument = new XmlDocument();
		aDocument.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "XML", typeof(T).Name + ".xml"));
		foreach (XmlNode aNode in aDocument.DocumentElement.ChildNodes)
		{
			FieldInfo aField = typeof(T).GetField(aNode.Name, BindingFlags.Instance | BindingFlags.Public);
			if (aField != null)
			{
				XmlSerializer aSerializer = new XmlSerializer(aField.FieldType, new XmlRootAttribute(aNode.Name));
				aField.SetValue(this, aSerializer.Deserialize(new XmlNodeReader(aNode)));
			}
		}
		Initialize();
	}
}
