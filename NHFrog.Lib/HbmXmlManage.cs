/*
 * Produces an NHibernate mapping document as XML for one class and table. The constructor builds
 * the skeleton, a hibernate-mapping root holding a class element. SetIDField appends the id
 * element at once, while AddProperty only stores entries by name; GenerateCode then appends one
 * property element per entry and serializes the document. Calling SetIDField before GenerateCode
 * therefore places the id ahead of every property element.
 */
namespace NHFrog.Lib
{
	using System;
	using System.Xml;	//XML操作
	using System.Data.OleDb;
	using System.Collections;
	using System.IO;
	using NHFrogGeneratorWizard;	//IDGeneratorKinds

	/// <summary>
	/// 生成NHibernate的配置文件
	/// </summary>
	public class HbmXmlManage
	{
		private Hashtable _property;		//字段对象
		private XmlDocument _doc;			//导出的文评
		private XmlElement _root;			//根节点
		/// <summary>
		/// The class element that the id and property elements are appended to.
		/// </summary>
		private XmlElement _firstNode;		//第一个节点

		private string mAssemlyFile;
		private string mClassName;
		private string mTableName;

		/// <summary>
		/// 实例化类
		/// </summary>
		/// <param name="pAssemlyFile">对应的程序集文件</param>
		/// <param name="pClassName">类名</param>
		/// <param name="pTableName">对应的的表名</param>
		public HbmXmlManage(string pAssemlyFile,string pClassName,string pTableName)
		{
			_doc=new XmlDocument();
			_root=null;
			_property=new Hashtable();
			ClassName=pClassName;
			AssemlyFile=pAssemlyFile;
			TableName=pTableName;
			generateDocument();
		}

		#region 属性
		/// <summary>
		/// 对应的程序集
		/// </summary>
		public string AssemlyFile
		{
			get {return mAssemlyFile;}
			set {mAssemlyFile=value;}
		}
		/// <summary>
		/// 类名
		/// </summary>
		public string ClassName
		{
			get {return mClassName;}
			set {mClassName=value;}
		}
		/// <summary>
		/// 表名
		/// </summary>
		public string TableName
		{
			get {return mTableName;}
			set {mTableName=value;}
		}
		#endregion

		//生成文档结构
		private void generateDocument()
		{			
			//增加第一行
			XmlDeclaration xmldecl=_doc.CreateXmlDeclaration("1.0","utf-8",null);
			_doc.AppendChild(xmldecl);
			
			// 创建根元素,并添加属性
			XmlElement root = _doc.CreateElement("hibernate-mapping");
			root.SetAttribute("xmlns","urn:nhibernate-mapping-2.0");			
			_doc.AppendChild(root);
			_root=_doc.DocumentElement;

			//建立节点
			XmlElement cls=_doc.CreateElement("class");		//程序类	
			// The name is the namespace-qualified class followed by the assembly, e.g. "A.B" and
			// "Orders" give "A.B.Orders,A.B".
			cls.SetAttribute("name",string.Format("{0}.{1},{0}",AssemlyFile,ClassName));
			cls.SetAttribute("table",TableName);
			_firstNode=cls;
			_root.AppendChild(cls);
		}

		/// <summary>
		/// 设置表的主键
		/// </summary>
		/// <param name="pIDProperty">字段的对象</param>
		/// <param name="pAccess">主键生成方式</param>
		public void SetIDField(PropertyInfo pIDProperty,IDGeneratorKinds pAccess)
		{
			//创建ID节点
			XmlElement id=_doc.CreateElement("id");
			id.SetAttribute("name",pIDProperty.PropertyName);			//设置属性名		
			// An empty FieldName leaves out the column attribute, as happens for a PropertyInfo
			// built without a field name.
			if (pIDProperty.FieldName!="")
				id.SetAttribute("column",pIDProperty.FieldName);	//设置列名
			// The id type is written as Int32 whatever the column's real type is.
			id.SetAttribute("type","Int32");						//类型，暂用整数.
			
			//创建生成器节点			
			XmlElement idgen=_doc.CreateElement("generator");
			// The enum member's name becomes the generator class, e.g. identity.
			idgen.SetAttribute("class",pAccess.ToString());			
			id.AppendChild(idgen);

			_firstNode.AppendChild(id);
		}

		/// <summary>
		/// 增加一个字段
		/// </summary>
		/// <param name="pProperty">字段的对象</param>
		public void AddProperty(PropertyInfo pProperty)
		{
			// Keyed by property name, so a duplicate name throws.
			_property.Add(pProperty.PropertyName,pProperty);
		}		

		/// <summary>
		/// 生成代码
		/// </summary>
		/// <returns>配置文件XML</returns>
		public string GenerateCode()
		{
			StringWriter sw=new StringWriter();
			//迭代每个对象，设置属性
			IDictionaryEnumerator i=_property.GetEnumerator();
			while(i.MoveNext())
			{
				PropertyInfo obj=(PropertyInfo)i.Value;
				//生成XML
				XmlElement prop=_doc.CreateElement("property");
				prop.SetAttribute("name",obj.PropertyName);			//属性名
				if (obj.FieldName!="") prop.SetAttribute("column",obj.FieldName);		//列名				
				prop.SetAttribute("type",GetHBType(obj.DataType));	//类型
				//长度
				if (obj.Length>0) prop.SetAttribute("length",obj.Length.ToString());
				_firstNode.AppendChild(prop);
			}
			_doc.Save(sw);
			return sw.ToString();
		}//endproc

		/// <summary>
		/// 转换数据类型
		/// </summary>
		/// <param name="pDbType">数据库类型</param>
		/// <returns>字符串</returns>
		public static string GetHBType(System.Data.OleDb.OleDbType pDbType)
		{
			switch(pDbType)
			{
				case OleDbType.Integer:
					return "Int32";
				case OleDbType.WChar:
					return "string";
				case OleDbType.VarWChar:
					return "string";
				case OleDbType.Decimal :
					return "Decimal";
				case OleDbType.Boolean :
					return "Boolean";
				case OleDbType.DBTimeStamp :
					return "DateTime";
			}
			// Any type not listed above, such as a floating-point or binary column, falls back to
			// string.
			return "string";
		}
	}
}//EndNameSpace
