/*
 * Builds an NHibernate mapping document for one class and returns it as an XML string. The
 * constructor creates the hibernate-mapping root and its class element from the assembly, class
 * and table names. SetIDField and AddProperty then supply the id and the properties, and
 * GenerateCode turns each stored property into an element and serializes the document. Every
 * element goes under the single class element held in _firstNode, so the id comes before the
 * properties only if SetIDField is called before GenerateCode.
 */
using System;
using System.Data.OleDb;
using System.IO;
using System.Xml;
using System.Collections;
using System.Text.RegularExpressions;

namespace NHFrogGeneratorWizard
{
	public class HbmXmlManage
	{
		// xml 数据表数据结构说明
		//<hibernate-mapping xmlns="urn:nhibernate-mapping-2.0">
		//<class name="ProjectNmae.{pClassName}.{pAssemlyFile}" table="{pTableName}">
		//	<id name="ID" column="ID" type="string">
		//		<generator class="assigned" />
		//	</id>
		//	<property name="{propertyName}" column="{dbFieldName}" type="string" />
		//</class>
		//</hibernate-mapping>

		private Hashtable _property;
		/// <summary>
		/// Every method shares this document, and GenerateCode appends into it, so calling it twice
		/// adds each property element again.
		/// </summary>
		private XmlDocument _doc;
		private XmlElement _root;
		private XmlElement _firstNode;

		string mAssemlyFile;
		string mClassName;
		string mTableName;

		public HbmXmlManage(
			string pAssemlyFile,
			string pClassName,
			string pTableName)
		{
			_doc = new XmlDocument();
			_root = null;
			_property = new Hashtable();
			this.ClassName = pClassName;
			this.AssemlyFile = pAssemlyFile;
			this.TableName = pTableName;
			// The class element is built here from the current names, so setting AssemlyFile,
			// ClassName or TableName later does not change the output.
			generateDocument();
		}

		public string AssemlyFile
		{
			get
			{
				return mAssemlyFile;
			}
			set
			{
				mAssemlyFile = value;
			}
		}
		public string ClassName
		{
			get
			{
				return mClassName;
			}
			set
			{
				mClassName = value;
			}
		}
		public string TableName
		{
			get
			{
				return mTableName;
			}
			set
			{
				mTableName = value;
			}
		}

		private void generateDocument()
		{
			XmlElement rootElement = _doc.CreateElement("hibernate-mapping");
			rootElement.SetAttribute("xmlns", "urn:nhibernate-mapping-2.0");
			_doc.AppendChild(rootElement);
			_root = _doc.DocumentElement;

			XmlElement firstNode = _doc.CreateElement("class");
			// For example, "MyLib" and "Order" give "MyLib.Order,MyLib", which is the type name
			// followed by its assembly name.
			firstNode.SetAttribute("name", string.Format("{0}.{1},{0}", this.AssemlyFile, this.ClassName));
			firstNode.SetAttribute("table", this.TableName);
			this._firstNode = firstNode;
			_root.AppendChild(firstNode);
		}

		public void SetIDField(PropertyInfo pIDProperty, string pAccessDescript)
		{
			XmlElement idField = _doc.CreateElement("id");
			idField.SetAttribute("name", pIDProperty.PropertyName);
			if (pIDProperty.FieldName != "") idField.SetAttribute("column", pIDProperty.FieldName);
			idField.SetAttribute("type", GetHBType(pIDProperty.DataType));
			XmlElement generator = _doc.CreateElement("generator");
			generator.SetAttribute("class", pAccessDescript);
			idField.AppendChild(generator);
			_firstNode.AppendChild(idField);
		}

		public void AddProperty(PropertyInfo pProperty)
		{
			// Hashtable.Add throws ArgumentException if a property with the same name was already
			// added.
			_property.Add(pProperty.PropertyName, pProperty);
		}

		public string GenerateCode()
		{
			StringWriter str = new StringWriter();

			// Hashtable enumeration does not follow insertion order, so the property elements may
			// come out in any order.
			IDictionaryEnumerator enu = _property.GetEnumerator();

			PropertyInfo currentProperty;
			XmlElement propertyField;
			while (enu.MoveNext())
			{
				currentProperty = (PropertyInfo)enu.Value;
				propertyField = _doc.CreateElement("property");
				propertyField.SetAttribute("name", currentProperty.PropertyName);
				if (currentProperty.FieldName != "") propertyField.SetAttribute("column", currentProperty.FieldName);
				propertyField.SetAttribute("type", GetHBType(currentProperty.DataType));
				// Boolean properties report a Length of -1, as do those built with the shorter
				// PropertyInfo constructors, so none of them gets a length attribute.
				if (currentProperty.Length > 0) propertyField.SetAttribute("length", currentProperty.Length.ToString());

				_firstNode.AppendChild(propertyField);
			}
			_doc.Save(str);
			string result = str.ToString();
			// This removes the declaration that Save writes, up to its closing '>' and the line
			// breaks after it, so the result starts at hibernate-mapping.
			Regex r = new Regex("(<\\?xml version=).*(>)([\\r\\n]*)", RegexOptions.IgnoreCase | RegexOptions.Multiline);
			result = r.Replace(result, string.Empty);
			return result;
		}

		public static string GetHBType(OleDbType pDbType)
		{
			// Types not listed fall back to their enum name, so OleDbType.Guid gives "Guid". Both
			// tiny integer kinds widen to Int16.
			switch (pDbType)
			{
				case OleDbType.WChar:
				case OleDbType.VarWChar:
				case OleDbType.LongVarWChar:
					return "string";
				case OleDbType.TinyInt:
				case OleDbType.UnsignedTinyInt:
					return "Int16";
				case OleDbType.SmallInt:
					return "Int16";
				case OleDbType.Integer:
					return "Int32";
				case OleDbType.BigInt:
					return "Int64";
				case OleDbType.Double:
					return "Double";
				case OleDbType.Decimal:
					return "decimal";
				case OleDbType.Boolean:
					return "Boolean";
				case OleDbType.DBTimeStamp:
					return "DateTime";
				default:
					return pDbType.ToString();
			}
		}

	}
}
