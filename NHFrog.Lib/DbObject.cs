namespace NHFrog.Lib
{
	using System;
		
	/// <summary>
	/// 数据库对象的基类
	/// </summary>
	public class DbObject
	{
		/// <summary>
		/// 检查类型
		/// 不能使用isinstance ，因为没用Object脚本类
		/// </summary>
		/// <returns>类型标志</returns>
		public virtual string GetTypeFlag()
		{
			// Callers tell nodes apart by comparing this flag as an exact string: "COLUMN" for
			// columns, "TABLE" for tables.
			return "DbObject";
		}
	}

	/// <summary>
	/// 字段描述
	/// </summary>
	public class ColumnInfo : DbObject
	{
		private string mTableName;							//所在表名
		private string mColumnName;							//列名
		private System.Data.OleDb.OleDbType mType;			//数据库类型
		private Type mCSharpType;							//C#类型
		private bool mIsPrimaryKey;							//是否是主键
		private bool mAllowDBNull;							//是否为空
		private int mMaxLength;								//最大长度
		
		/// <summary>
		/// 实例化类
		/// </summary>
		/// <param name="pName">字段名</param>
		public ColumnInfo(string pName)
		{				
			// MaxLength -1 means no known length; CSharpType stays object until DataType is set.
			ColumnName=pName;			
			mCSharpType=typeof(object);
			MaxLength=-1;
		}			
		
		public override string ToString()
		{
			string temp="";
			// Example: "Id [Integer][PK]", or "Customer [WChar(40)]" for a text column with length
			// 40.
			if (IsPrimaryKey) temp="[PK]";

			return string.Format("{0} [{1}]{2}",
						ColumnName,
						getTypeName(DataType,MaxLength),temp);

		}
	
		/// <summary>
		///  检查类型
		/// </summary>
		/// <returns>类型标志</returns>
		public override string GetTypeFlag()
		{
			return "COLUMN";
		}


		//内容的数据类型
		private string getTypeName(object objType,int pLen)
		{
			string temp="";
			System.Data.OleDb.OleDbType nType=(System.Data.OleDb.OleDbType)objType;
			switch(nType)
			{
				// Only WChar shows its length; VarWChar shows as plain "VarWChar" whatever
				// MaxLength is.
				case System.Data.OleDb.OleDbType.WChar:
					temp=string.Format("WChar({0})",pLen);
					break;
				default:
					temp=nType.ToString();
					break;
			}

			return temp;
		}

		#region 属性
		/// <summary>
		/// 所在的表名
		/// </summary>
		public string TableName
		{
			get{return mTableName;}
			set{mTableName=value;}
		}
		
		/// <summary>
		/// 列名
		/// </summary>
		public string ColumnName
		{
			get { return mColumnName;}
			set { mColumnName=value;}
		}
		
		/// <summary>
		/// 数据类型
		/// </summary>
		public System.Data.OleDb.OleDbType DataType
		{
			get { return mType;}
			set 
			{
				// CSharpType has no setter and is only recomputed here; types not listed, such as
				// Double, become object.
				mType=value;

				//根据数据库类型创建对应的C#类型
				switch(mType)
				{
					case System.Data.OleDb.OleDbType.WChar:
					case System.Data.OleDb.OleDbType.VarWChar:
						mCSharpType=typeof(System.String);
						break;
					case System.Data.OleDb.OleDbType.Integer:
						mCSharpType=typeof(System.Int32);
						break;
					case System.Data.OleDb.OleDbType.Decimal:
						mCSharpType=typeof(System.Decimal);
						break;
					case System.Data.OleDb.OleDbType.DBTimeStamp:
						mCSharpType=typeof(System.DateTime);
						break;
					case System.Data.OleDb.OleDbType.Boolean:
						mCSharpType=typeof(System.Boolean);
						break;
					default:
						mCSharpType=typeof(System.Object);
						break;
				}//endswitch
			}
		}

		/// <summary>
		/// C#类型
		/// </summary>
		public Type CSharpType
		{
			get{ return mCSharpType;}
		}		
		
		/// <summary>
		/// 是否是主键
		/// </summary>
		public bool IsPrimaryKey
		{
			get {return mIsPrimaryKey;}
			set {mIsPrimaryKey=value;}
		}

		/// <summary>
		/// 是否允许为空
		/// </summary>
		public bool  AllowDBNull
		{
			get {return mAllowDBNull;}
			set {mAllowDBNull=value;}
		}

		/// <summary>
		/// 允许数据的长度
		/// 仅用于文本型时才有意义
		/// </summary>
		public int MaxLength
		{
			get {return mMaxLength;}
			set {mMaxLength=value;}
		}
		#endregion

	}//end class

	/// <summary>
	/// 数据库表的相关信息
	/// </summary>
	/// <remarks>注:现空表</remarks>
	public class DbInfo
	{
		public DbInfo(string pAccessPath)
		{
		}
	}//end class

	/// <summary>
	/// 数据库表的描述
	/// </summary>
	public class TableInfo : DbObject
	{
		private string mTableName;
		#region 属性
		public string TableName
		{
			get { return mTableName;}
			set { mTableName=value;}
		}
		#endregion

		/// <summary>
		/// 实例化类
		/// </summary>
		/// <param name="pTableName">表名</param>
		public TableInfo(string pTableName)
		{
			TableName=pTableName;
		}

		/// <summary>
		/// 类型检查
		/// </summary>
		/// <returns>类型标志</returns>
		public override string GetTypeFlag()
		{
			return "TABLE";
		}
	}//endclass
}//endnamespace
