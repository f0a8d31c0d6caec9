/*
 * Holds one property to be mapped: its name, column name, OleDb type and length, which
 * HbmXmlManage reads. Constructors without a length store -1, and the one without a column stores
 * "". HbmXmlManage reads these values as no length attribute and no column attribute.
 */
using System;
using System.Data.OleDb;
using NHFrog.Lib;

namespace NHFrogGeneratorWizard
{
	public class PropertyInfo
	{
		string mFieldName;
		string mPropertyName;
		OleDbType mDataType;
		int mLength;

		public string FieldName
		{
			get { return mFieldName; }
			set { mFieldName = value; }
		}

		public string PropertyName
		{
			get { return mPropertyName; }
			set { mPropertyName = value; }
		}

		public OleDbType DataType
		{
			get { return mDataType; }
			set { mDataType = value; }
		}

		public int Length
		{
			// Boolean always reports -1, whatever was stored, so no length is written for it.
			get { if (this.DataType == OleDbType.Boolean) return -1; else return mLength; }
			set { mLength = value; }
		}

		public PropertyInfo(string pPropertyName, string pFieldName, OleDbType pDbType, int pLength)
		{
			this.PropertyName = pPropertyName;
			this.FieldName = pFieldName;
			this.DataType = pDbType;
			this.Length = pLength;
		}

		public PropertyInfo(string pPropertyName, string pFieldName, OleDbType pDbType)
		{
			this.PropertyName = pPropertyName;
			this.FieldName = pFieldName;
			this.DataType = pDbType;
			this.Length = -1;
		}
		public PropertyInfo(string pPropertyName, OleDbType pDbType)
		{
			this.PropertyName = pPropertyName;
			this.FieldName = "";
			this.DataType = pDbType;
			this.Length = -1;
		}

		public PropertyInfo(ColumnInfo pColumn)
		{
			// The column name serves as both the property name and the column name.
			this.PropertyName = pColumn.ColumnName;
			this.FieldName = pColumn.ColumnName;
			this.DataType = pColumn.DataType;
			this.Length = pColumn.MaxLength;
		}
	}
}
