/*
 * Builds C# source for one class as a CodeDOM graph. The class declaration is placed in a
 * namespace at construction and columns are collected by name. At generation time each column
 * becomes a private field plus a public get/set property, and the C# provider then writes the
 * whole unit to a string. Callers add columns first and generate last, because properties are
 * built only from what has been collected when GenerateCode runs.
 */
namespace NHFrog.Lib
{
  using System;
  using System.Collections;
	using System.CodeDom;
	using System.CodeDom.Compiler;
	using System.IO;
	using Microsoft.CSharp;
/// <summary>
	/// 生成代码
	/// </summary>
	public class CodeManage
	{
		private string _className;		//类名
		private string _namespaceName;	//命名空间
		private CodeCompileUnit _codeUnit;	//编译单元
		private CodeTypeDeclaration _class;	//类描述代码对象
		/// <summary>
		/// Keyed by column name, so enumeration follows hash order and the generated members need
		/// not follow column order.
		/// </summary>
		private Hashtable _columns;			//字段对象(使用列名为名)
		private const string commentString =
			"-------------------------------------\r\n" +
			" NHibernate代码成器Frog.\r\n  " +
			"\r\n" +
			" 来自brideVo\r\n" +
			" 2005.12  \r\n" +
			" =====================================";
		/// <summary>
		/// 实例化类
		/// </summary>
		/// <param name="pNamespaceName">命名空间</param>
		/// <param name="pClassName">类名</param>
		public CodeManage(string pNamespaceName,string pClassName)
		{
			_className=pClassName;
			_namespaceName=pNamespaceName;
			_codeUnit=new CodeCompileUnit();
			_class=new CodeTypeDeclaration(_className);
			_columns=new Hashtable();				
			// Links the class into the unit now; members added to _class later still appear,
			// because the unit holds the same object.
			generateUnit();
		}
		
		//初始化程序集
		private void generateUnit()
		{
			CodeNamespace nNamespace=new CodeNamespace(_namespaceName);
			nNamespace.Comments.Clear();
			nNamespace.Comments.Add(new CodeCommentStatement(commentString));
			nNamespace.Imports.Add(new CodeNamespaceImport("System"));
			_codeUnit.Namespaces.Add(nNamespace);			
			nNamespace.Types.Add(_class);

		}
		
		//创建属性
		private void generateProperties()
		{
			CodeMemberProperty[] nProperties=new CodeMemberProperty[_columns.Count];
			int j=0;
			IDictionaryEnumerator i=_columns.GetEnumerator();
			while(i.MoveNext())
			{
				//获得列对象
				ColumnInfo nColumn=(ColumnInfo)i.Value;

				//创建变量
				CodeMemberField nField=new CodeMemberField(nColumn.CSharpType,"m"+nColumn.ColumnName);
				// The field name is "m" plus the column name, e.g. a Decimal column Price gives
				// field mPrice of System.Decimal and a property Price that returns this.mPrice.
				nField.Comments.Add(new CodeCommentStatement(nColumn.ColumnName +"的私有变量"));
				_class.Members.Add(nField);

				//创建属性
				nProperties[j]=new CodeMemberProperty();
				//----属性名称
				nProperties[j].Name=nColumn.ColumnName;
				//访问权限:全部
				nProperties[j].Attributes=
					MemberAttributes.Final | MemberAttributes.Public;
				//读
				nProperties[j].HasGet=true;
				nProperties[j].GetStatements.Add(
								new CodeMethodReturnStatement(
												new CodeFieldReferenceExpression(
																new CodeThisReferenceExpression(),
																"m" + nColumn.ColumnName)));
				//写
				nProperties[j].HasSet=true;
				// The setter assigns the implicit value to the backing field.
				nProperties[j].SetStatements.Add(
								new CodeAssignStatement(
												new CodeFieldReferenceExpression(
																new CodeThisReferenceExpression(),
																"m" + nColumn.ColumnName),
												new CodePropertySetValueReferenceExpression()									
															));
				//设置类型
				nProperties[j].Type=new CodeTypeReference(nColumn.CSharpType);
				//加入注释
				CodeCommentStatement[] nCommentStmt=new CodeCommentStatement[3];
				// Passing true marks these as doc comments, so they are emitted as /// lines that
				// form a summary block.
				nCommentStmt[0]=new CodeCommentStatement(new CodeComment("<summary>",true));
				nCommentStmt[1]=new CodeCommentStatement(new CodeComment("获取、设置"+ nColumn.ColumnName,true));				
				nCommentStmt[2]=new CodeCommentStatement(new CodeComment("</summary>",true));
				nProperties[j].Comments.AddRange(nCommentStmt);
				j++;
			}//endwhile

			_class.Members.AddRange(nProperties);
		}//enmethod

		/// <summary>
		/// 增加一个属性
		/// </summary>
		/// <param name="pColumn">属性对象</param>
		public void AddProperty(ColumnInfo pColumn)
		{
			// Hashtable.Add throws ArgumentException if a column with the same name was already
			// added.
			_columns.Add(pColumn.ColumnName,pColumn);
		}
		
		/// <summary>
		/// 生成代码
		/// </summary>
		/// <returns>代码</returns>
		public string GenerateCode()
		{
			generateProperties();
			//创建C#生成器
			CodeDomProvider nProvider=new CSharpCodeProvider();
			//创建代码生成器。
			ICodeGenerator nCodeGenerator= 
				nProvider.CreateGenerator();
			//创建代码构造器
			StringWriter nCodeString=new StringWriter();
			//代码生成设置。
			CodeGeneratorOptions nCodeOptions =new CodeGeneratorOptions(); 
			// The "C" style puts each opening brace on its own line.
			nCodeOptions.BracingStyle = "C"; 

			//生成代码
			nCodeGenerator.GenerateCodeFromCompileUnit( 
				_codeUnit,nCodeString,nCodeOptions); 

			//输出
			return nCodeString.ToString();
		}
	}//class
}//end namespace
