// Stand-in for the CAD host's details application (Autodesk.AEC.Interop.Details). The host is not
// rebuilt: the Database, Palette and Recipe read the values that the start loads, and the Jig records
// which blocks it was handed and accepts them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Interop.Common;

namespace Autodesk.AEC.Interop.Details
{
    public enum AecDtlPromptStatus
    {
        OK = 1
    }

    public interface IAecDtlDatabase
    {
        double GetFieldValueDoubleUnitDep(string FieldName);
        double GetFieldValueDouble(string FieldName);
        int GetFieldValueLong(string FieldName);
    }

    public interface IAecDtlPalette
    {
        double GetPropertyValueDoubleUnitDep(string PropertyName);
        double GetPropertyValueDouble(string PropertyName);
        bool GetPropertyValueBool(string PropertyName);
        string GetPropertyValueStr(string PropertyName);
    }

    public interface IAecDtlRecipe
    {
        AecDtlPromptStatus ReturnStatus { get; set; }
        double GetDataValueDoubleUnitDep(string TableName, string Key);
        string GetDataValueStr(string TableName, string Key);
        void SetEntityProperties(string PropertyName, AcadEntity Entity);
        void SetHatchProperties(string PropertyName, AcadHatch Hatch);
    }

    public interface IAecDtlJig
    {
        AecDtlPromptStatus StampBlock(AcadBlock Block);
        AecDtlPromptStatus LinearArrayBlock(AcadBlock Block);
        AecDtlPromptStatus StretchBlock(AcadBlock Block);
        AecDtlPromptStatus BookendsBlock(AcadBlock StartBlock, AcadBlock EndBlock, AcadBlock RepeatBlock);
    }

    public class AecDtlApplication
    {
        public AecDtlApplication(Dictionary<string, Dictionary<string, string>> sections)
        {
            Database = new AecDtlDatabase(Section(sections, "Database"));
            Palette = new AecDtlPalette(Section(sections, "Palette"));
            Recipe = new AecDtlRecipe(sections);
        }

        public IAecDtlDatabase Database { get; }
        public IAecDtlPalette Palette { get; }
        public IAecDtlRecipe Recipe { get; }
        public IAecDtlJig Jig { get; } = new AecDtlJig();

        private static Dictionary<string, string> Section(Dictionary<string, Dictionary<string, string>> sections, string name)
        {
            return sections.TryGetValue(name, out Dictionary<string, string> s) ? s : new Dictionary<string, string>();
        }

        // A name that is not there fails as a COM call does, naming it.
        internal static string Value(Dictionary<string, string> values, string what, string name)
        {
            if (name != null && values.TryGetValue(name, out string value))
            {
                return value;
            }
            throw new COMException(what + " not found: " + name, unchecked((int)0x80004005));
        }

        internal static double Number(string value)
        {
            return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }

    // The drawing is in the database's units, so the unit-dependent readers give the plain number.
    public class AecDtlDatabase : IAecDtlDatabase
    {
        private readonly Dictionary<string, string> fields;

        internal AecDtlDatabase(Dictionary<string, string> fields)
        {
            this.fields = fields;
        }

        public double GetFieldValueDoubleUnitDep(string FieldName)
        {
            return GetFieldValueDouble(FieldName);
        }

        public double GetFieldValueDouble(string FieldName)
        {
            return AecDtlApplication.Number(AecDtlApplication.Value(fields, "Field", FieldName));
        }

        public int GetFieldValueLong(string FieldName)
        {
            return int.Parse(AecDtlApplication.Value(fields, "Field", FieldName), CultureInfo.InvariantCulture);
        }
    }

    public class AecDtlPalette : IAecDtlPalette
    {
        private readonly Dictionary<string, string> properties;

        internal AecDtlPalette(Dictionary<string, string> properties)
        {
            this.properties = properties;
        }

        public double GetPropertyValueDoubleUnitDep(string PropertyName)
        {
            return GetPropertyValueDouble(PropertyName);
        }

        public double GetPropertyValueDouble(string PropertyName)
        {
            return AecDtlApplication.Number(GetPropertyValueStr(PropertyName));
        }

        public bool GetPropertyValueBool(string PropertyName)
        {
            string value = GetPropertyValueStr(PropertyName).Trim();
            return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        public string GetPropertyValueStr(string PropertyName)
        {
            return AecDtlApplication.Value(properties, "Property", PropertyName);
        }
    }

    public class AecDtlRecipe : IAecDtlRecipe
    {
        private readonly Dictionary<string, Dictionary<string, string>> tables;
        private AecDtlPromptStatus returnStatus;

        internal AecDtlRecipe(Dictionary<string, Dictionary<string, string>> tables)
        {
            this.tables = tables;
        }

        public bool ReturnStatusSet { get; private set; }

        public AecDtlPromptStatus ReturnStatus
        {
            get { return returnStatus; }
            set { returnStatus = value; ReturnStatusSet = true; }
        }

        public double GetDataValueDoubleUnitDep(string TableName, string Key)
        {
            return AecDtlApplication.Number(GetDataValueStr(TableName, Key));
        }

        public string GetDataValueStr(string TableName, string Key)
        {
            if (TableName == null || !tables.TryGetValue(TableName, out Dictionary<string, string> table))
            {
                table = new Dictionary<string, string>();
            }
            return AecDtlApplication.Value(table, "Recipe data " + TableName + ".", Key);
        }

        public void SetEntityProperties(string PropertyName, AcadEntity Entity)
        {
            Entity.Properties = PropertyName;
        }

        public void SetHatchProperties(string PropertyName, AcadHatch Hatch)
        {
            Hatch.Properties = PropertyName;
        }
    }

    public class AecDtlJig : IAecDtlJig
    {
        // Each placement: the jig method's name and the blocks it was handed, in order.
        public List<KeyValuePair<string, AcadBlock[]>> Placements { get; } = new List<KeyValuePair<string, AcadBlock[]>>();

        /// <summary>
        /// Records the call and always returns OK. The host's jig lets the user place the blocks on
        /// screen instead.
        /// </summary>
        private AecDtlPromptStatus Place(string method, params AcadBlock[] blocks)
        {
            Placements.Add(new KeyValuePair<string, AcadBlock[]>(method, blocks));
            return AecDtlPromptStatus.OK;
        }

        public AecDtlPromptStatus StampBlock(AcadBlock Block)
        {
            return Place("StampBlock", Block);
        }

        public AecDtlPromptStatus LinearArrayBlock(AcadBlock Block)
        {
            return Place("LinearArrayBlock", Block);
        }

        public AecDtlPromptStatus StretchBlock(AcadBlock Block)
        {
            return Place("StretchBlock", Block);
        }

        public AecDtlPromptStatus BookendsBlock(AcadBlock StartBlock, AcadBlock EndBlock, AcadBlock RepeatBlock)
        {
            return Place("BookendsBlock", StartBlock, EndBlock, RepeatBlock);
        }
    }
}
