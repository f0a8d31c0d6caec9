// 替身(stand-in): OLE DB 提供程序和它后面的数据库文件。
// Mono 没有实现 System.Data.OleDb: OleDbConnection 抛出 NotImplementedException, OleDbCommand
// 在终结器中抛出(使进程退出), OleDbSchemaGuid 都是 Guid.Empty。这里的类编译进程序, 取代
// System.Data 中的同名类(CS0436):
// 连接串的 Data Source 是一个 SQLite 文件, 经 Mono.Data.Sqlite 读取它的表、列和主键。
namespace System.Data.OleDb
{
	using System;
	using System.Data;
	using System.Text.RegularExpressions;
	using Mono.Data.Sqlite;

	/// <summary>
	/// 架构行集的标识(OLE DB 的 GUID)
	/// </summary>
	public sealed class OleDbSchemaGuid
	{
		/// <summary>
		/// 表
		/// </summary>
		public static readonly Guid Tables=new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
		/// <summary>
		/// 列
		/// </summary>
		public static readonly Guid Columns=new Guid("c8b52214-5cf3-11ce-ade5-00aa0044773d");
		/// <summary>
		/// 主键
		/// </summary>
		public static readonly Guid Primary_Keys=new Guid("c8b522c5-5cf3-11ce-ade5-00aa0044773d");
	}

	/// <summary>
	/// 命令对象(窗体只创建它)
	/// </summary>
	public sealed class OleDbCommand
	{
	}

	/// <summary>
	/// 数据库连接(SQLite 文件)
	/// </summary>
	public sealed class OleDbConnection
	{
		private string mConnectionString="";	//连接串
		private SqliteConnection mConnection;		//打开的SQLite连接

		/// <summary>
		/// 连接串, 如 Provider=Microsoft.Jet.OLEDB.4.0;Data Source=/path/to/file.db
		/// </summary>
		public string ConnectionString
		{
			get {return mConnectionString;}
			set {mConnectionString=value;}
		}

		/// <summary>
		/// 连接状态
		/// </summary>
		public ConnectionState State
		{
			get {return mConnection==null ? ConnectionState.Closed : mConnection.State;}
		}

		/// <summary>
		/// 打开 Data Source 指定的文件, 文件不存在时失败(不创建文件)
		/// </summary>
		public void Open()
		{
			System.Data.Common.DbConnectionStringBuilder builder=new System.Data.Common.DbConnectionStringBuilder();
			builder.ConnectionString=mConnectionString;
			object source;
			if (!builder.TryGetValue("Data Source",out source))
				throw new InvalidOperationException("连接串中没有 Data Source");

			SqliteConnectionStringBuilder sqlite=new SqliteConnectionStringBuilder();
			sqlite.DataSource=source.ToString();
			sqlite.FailIfMissing=true;
			SqliteConnection connection=new SqliteConnection(sqlite.ConnectionString);
			connection.Open();
			mConnection=connection;
		}

		/// <summary>
		/// 关闭连接
		/// </summary>
		public void Close()
		{
			if (mConnection!=null)
			{
				mConnection.Close();
				mConnection=null;
			}
		}

		/// <summary>
		/// 取得架构行集
		/// </summary>
		/// <param name="schema">OleDbSchemaGuid.Tables、Columns 或 Primary_Keys</param>
		/// <param name="restrictions">Tables: [3]为表类型; Columns: [2]为表名</param>
		/// <returns>行集</returns>
		public DataTable GetOleDbSchemaTable(Guid schema,object[] restrictions)
		{
			SqliteCommand command=mConnection.CreateCommand();
			DataTable table=new DataTable();
			if (schema==OleDbSchemaGuid.Tables)
			{
				//用户表, 不含 sqlite_ 开头的系统表
				command.CommandText="select null as TABLE_CATALOG, null as TABLE_SCHEMA, name as TABLE_NAME, upper(type) as TABLE_TYPE"
					+" from sqlite_master where type=lower(@type) and name not like 'sqlite\\_%' escape '\\' order by name";
				command.Parameters.AddWithValue("@type",restrictions[3]);
				new SqliteDataAdapter(command).Fill(table);
			}
			else if (schema==OleDbSchemaGuid.Primary_Keys)
			{
				command.CommandText="select m.name as TABLE_NAME, p.name as COLUMN_NAME"
					+" from sqlite_master m join pragma_table_info(m.name) p where m.type='table' and p.pk>0";
				new SqliteDataAdapter(command).Fill(table);
			}
			else if (schema==OleDbSchemaGuid.Columns)
			{
				table.Columns.Add("TABLE_NAME",typeof(string));
				table.Columns.Add("COLUMN_NAME",typeof(string));
				table.Columns.Add("ORDINAL_POSITION",typeof(long));
				table.Columns.Add("DATA_TYPE",typeof(int));
				table.Columns.Add("CHARACTER_MAXIMUM_LENGTH",typeof(long));
				table.Columns.Add("IS_NULLABLE",typeof(bool));
				command.CommandText="select cid, name, type, \"notnull\" from pragma_table_info(@name)";
				command.Parameters.AddWithValue("@name",restrictions[2]);
				using (SqliteDataReader reader=command.ExecuteReader())
				{
					while (reader.Read())
					{
						//声明的类型按 OleDbType 的名称读取, 如 WChar(40); 其它(如 TEXT)为 WChar
						Match declared=Regex.Match(reader.GetString(2),@"^\s*(\w*)\s*(?:\(\s*(\d+)\s*\))?");
						OleDbType type;
						if (!Enum.TryParse(declared.Groups[1].Value,true,out type))
							type=OleDbType.WChar;
						object length=DBNull.Value;
						if (declared.Groups[2].Success)
							length=long.Parse(declared.Groups[2].Value);
						table.Rows.Add(restrictions[2],reader.GetString(1),reader.GetInt64(0)+1,(int)type,length,reader.GetInt64(3)==0);
					}
				}
			}
			return table;
		}
	}
}
