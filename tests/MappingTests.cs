/*
 * Checks the two mapping generators, NHFrog.Lib and NHFrogGeneratorWizard, each of which builds
 * its XML by SetIDField, then AddProperty, then GenerateCode. It also checks the per-type rules
 * their output rests on: ColumnInfo.CSharpType, each side's GetHBType, and PropertyInfo.Length.
 * The two sides differ in places. For example, Decimal maps to "Decimal" in Lib and to "decimal"
 * in the wizard, and the wizard takes the generator as a string where Lib takes the enum.
 * Attributes appear only when set, as the last test shows for a missing column name.
 */
using System;
using System.Data.OleDb;
using NHFrog.Lib;
using Xunit;
using Lib = NHFrog.Lib;
using Wizard = NHFrogGeneratorWizard;

namespace NHFrog.Tests
{
	/// <summary>
	/// The second part's mapping as a caller uses it, and the type and length rules that both
	/// parts' mappings and the generated class rest on.
	/// </summary>
	public class MappingTests
	{
		[Fact]
		public void WizardMappingForACaller()
		{
			ColumnInfo id = new ColumnInfo("Id");
			id.DataType = OleDbType.Integer;
			ColumnInfo name = new ColumnInfo("Name");
			name.DataType = OleDbType.VarWChar;
			// This length reaches the XML as length="50". Price sets none, so its property has no
			// length attribute.
			name.MaxLength = 50;
			ColumnInfo price = new ColumnInfo("Price");
			price.DataType = OleDbType.Decimal;
			Wizard.TableInfo table = new Wizard.TableInfo("Products");

			// The namespace also serves as the assembly part of the class attribute, giving
			// "Shop.Product,Shop".
			Wizard.HbmXmlManage hbm = new Wizard.HbmXmlManage("Shop", "Product", table.TableName);
			// The wizard takes the generator as text, here the enum name identity.
			hbm.SetIDField(new Wizard.PropertyInfo(id), Wizard.IDGeneratorKinds.identity.ToString());
			hbm.AddProperty(new Wizard.PropertyInfo(name));
			hbm.AddProperty(new Wizard.PropertyInfo(price));
			string xml = hbm.GenerateCode();

			Assert.StartsWith("<hibernate-mapping xmlns=\"urn:nhibernate-mapping-2.0\">", xml);
			Assert.Contains("<class name=\"Shop.Product,Shop\" table=\"Products\">", xml);
			Assert.Contains("<id name=\"Id\" column=\"Id\" type=\"Int32\">", xml);
			Assert.Contains("<generator class=\"identity\" />", xml);
			Assert.Contains("<property name=\"Name\" column=\"Name\" type=\"string\" length=\"50\" />", xml);
			Assert.Contains("<property name=\"Price\" column=\"Price\" type=\"decimal\" />", xml);
		}

		[Theory]
		[InlineData(OleDbType.WChar, typeof(string))]
		[InlineData(OleDbType.Integer, typeof(int))]
		[InlineData(OleDbType.Decimal, typeof(decimal))]
		[InlineData(OleDbType.DBTimeStamp, typeof(DateTime))]
		[InlineData(OleDbType.Boolean, typeof(bool))]
		[InlineData(OleDbType.Double, typeof(object))]
		public void ColumnTypeGivesTheCSharpType(OleDbType type, Type expected)
		{
			ColumnInfo column = new ColumnInfo("Column");
			column.DataType = type;
			Assert.Equal(expected, column.CSharpType);
		}

		[Theory]
		[InlineData(OleDbType.Integer, "Int32")]
		[InlineData(OleDbType.WChar, "string")]
		[InlineData(OleDbType.Decimal, "Decimal")]
		[InlineData(OleDbType.Boolean, "Boolean")]
		[InlineData(OleDbType.DBTimeStamp, "DateTime")]
		public void LibMappingType(OleDbType type, string expected)
		{
			// Lib spells Decimal with a capital D, unlike the wizard's "decimal" below.
			Assert.Equal(expected, Lib.HbmXmlManage.GetHBType(type));
		}

		[Theory]
		[InlineData(OleDbType.VarWChar, "string")]
		[InlineData(OleDbType.UnsignedTinyInt, "Int16")]
		[InlineData(OleDbType.SmallInt, "Int16")]
		[InlineData(OleDbType.Integer, "Int32")]
		[InlineData(OleDbType.BigInt, "Int64")]
		[InlineData(OleDbType.Double, "Double")]
		[InlineData(OleDbType.Decimal, "decimal")]
		[InlineData(OleDbType.Boolean, "Boolean")]
		[InlineData(OleDbType.DBTimeStamp, "DateTime")]
		[InlineData(OleDbType.Currency, "Currency")]
		public void WizardMappingType(OleDbType type, string expected)
		{
			Assert.Equal(expected, Wizard.HbmXmlManage.GetHBType(type));
		}

		[Fact]
		public void BooleanHasNoLength()
		{
			// Boolean gives -1 on both sides even when 1 is passed, while WChar keeps the length
			// given, 8.
			Assert.Equal(-1, new Lib.PropertyInfo("Paid", "Paid", OleDbType.Boolean, 1).Length);
			Assert.Equal(-1, new Wizard.PropertyInfo("Paid", "Paid", OleDbType.Boolean, 1).Length);
			Assert.Equal(8, new Wizard.PropertyInfo("Name", "Name", OleDbType.WChar, 8).Length);
		}

		[Fact]
		public void EmptyFieldNameLeavesOutTheColumn()
		{
			Lib.HbmXmlManage lib = new Lib.HbmXmlManage("Shop", "Product", "Products");
			// These two-argument constructors set no column name and no length. The id and
			// property therefore appear without column or length attributes.
			lib.SetIDField(new Lib.PropertyInfo("Id", OleDbType.Integer), Wizard.IDGeneratorKinds.native);
			lib.AddProperty(new Lib.PropertyInfo("Name", OleDbType.WChar));
			Wizard.HbmXmlManage wizard = new Wizard.HbmXmlManage("Shop", "Product", "Products");
			wizard.SetIDField(new Wizard.PropertyInfo("Id", OleDbType.Integer), "native");
			wizard.AddProperty(new Wizard.PropertyInfo("Name", OleDbType.WChar));

			foreach (string xml in new[] { lib.GenerateCode(), wizard.GenerateCode() })
			{
				Assert.Contains("<id name=\"Id\" type=\"Int32\">", xml);
				Assert.Contains("<property name=\"Name\" type=\"string\" />", xml);
			}
		}
	}
}
