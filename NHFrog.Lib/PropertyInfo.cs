namespace NHFrog.Lib
{

	/// <summary>
	/// 属性描述
	/// 用于生成类和和Map文件对象
	/// </summary>
	public class PropertyInfo 
	{
		private string mFieldName;				//数据库字段名
		private string mPropertyName;			//对象属性名
		private System.Data.OleDb.OleDbType mDataType;		//数据类型
		private int mLength;					//长度,使用字符串时有意义

		#region 属性

		public string FieldName
		{
			get{return mFieldName;}
			set{mFieldName=value;}
		}

		public string PropertyName
		{
			get{return mPropertyName;}
			set{mPropertyName=value;}
		}
		public System.Data.OleDb.OleDbType DataType
		{
			get {return mDataType;}
			set{mDataType=value;}
		}
		public int Length
		{
			get 
			{
				// Boolean always reports -1 whatever was stored; other types return the stored
				// length.
				switch (DataType)
				{
						//不会用到
					case System.Data.OleDb.OleDbType.Boolean:
						return -1;
					default:
						return mLength;
				}//end switch
			}
			// The value is stored even for Boolean, so changing DataType later exposes it.
			set{mLength=value;}
		}
		#endregion

		/// <summary>
		/// 实例化类
		/// </summary>
		/// <param name="pPropertyName">属性名</param>
		/// <param name="pFieldName">字段名</param>
		/// <param name="pLength">长度</param>
		/// <param name="pDbType">数据类型</param>
		public PropertyInfo(string pPropertyName, string pFieldName, System.Data.OleDb.OleDbType pDbType,int pLength)
		{
			PropertyName=pPropertyName;
			FieldName=pFieldName;
			DataType=pDbType;
			Length=pLength;
		}
		/// <summary>
		/// 实例化对象
		/// </summary>
		/// <param name="pPropertyName">属性名</param>
		/// <param name="pFieldName">字段名</param>
		/// <param name="pDbType">类型</param>
		public PropertyInfo(string pPropertyName, string pFieldName, System.Data.OleDb.OleDbType pDbType)
		{
			PropertyName=pPropertyName;
			FieldName=pFieldName;
			DataType=pDbType;
			// -1 marks that no length was given, the same value Boolean reports.
			Length=-1;
		}
		/// <summary>
		/// 实例化类
		/// </summary>
		/// <param name="pPropertyName">属性名</param>
		/// <param name="pDbType">注:字段名初始为空.</param>
		public PropertyInfo(string pPropertyName, System.Data.OleDb.OleDbType pDbType)
		{
			PropertyName=pPropertyName;
			// The field name stays empty until set through FieldName.
			FieldName="";
			DataType=pDbType;
			Length=-1;
		}
		/// <summary>
		/// 实例化类
		/// </summary>
		/// <param name="pColumn">ColumnInfo字段对象</param>
		public PropertyInfo(ColumnInfo pColumn)
		{
			// Property and field both take the column name, and the length comes from MaxLength.
			PropertyName=pColumn.ColumnName;
			FieldName=pColumn.ColumnName;
			DataType=pColumn.DataType;
			Length=pColumn.MaxLength;
		}
	}
}
