using System.Windows.Forms;

namespace GlossaryGeneration
{
    // field type to read
    public enum EFieldType
    {
        Text,
        HTML,
        eString = Text,
        ESCAPED_MULTIPLE_VALUE = Text,
        eURL = HTML,
        UNESCAPED_MULTIPLE_VALUE = HTML
    };

    // callback for fields collection changes
    public interface IFieldsCollectionCallback
    {
        void UpdateFields();
        void ResetFields();
    }

    /// <summary>
    /// Reads tabular records one row at a time; field indexes are column positions within the
    /// current row.
    /// </summary>
    public interface IFixedFieldsReader
    {
        // return the number of fields 
        int FieldCount { get;}

        // return the name of field at the specified column
        string GetFieldName(int iIndex);

        // return the value of the specified field at the specified column
        string GetFieldValue(int iIndex, EFieldType ftFieldType);

        // return when new record is read
        bool NextRow();

        // callback for fields update
        IFieldsCollectionCallback FieldsUpdateCallback { get; set; }
    }
}
