/*
 * Holds a table's name as a DbObject whose GetTypeFlag returns "TABLE". The constructor sets the
 * name, and TableName can change it later.
 */
using System.Data.OleDb;
using EnvDTE;
using VSLangProj;
using NHFrog.Lib;

namespace NHFrogGeneratorWizard
{
	public class TableInfo : DbObject
	{
		string mTableName;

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

		public TableInfo(string pTableName)
		{
			this.TableName = pTableName;
		}

		public override string GetTypeFlag()
		{
			return "TABLE";
		}

	}
}
