/*
 * Describes which grid columns are shown and how wide they are, and declares the contract a
 * consumer form implements to bind to a metadata provider and receive such a descriptor.
 * ColumnsDescriptor keeps visible column names in a list and widths in a map keyed by column name.
 * The TypeConverter attribute ties it to ColumnsDescriptorConverter for designer and property-grid
 * conversion.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ClassMedataBrowser.Domain
{
    public interface IConsumerForm
    {
        void Bind(ClassMetadataBrowser.Domain.IMetadataProvider metadataProvider);

        void AcceptColumnDescriptor(ColumnsDescriptor descriptor);

        System.Windows.Forms.Button OkButton {get;}

        System.Windows.Forms.Button CancelButton {get;}

        void SelectCurrent(bool closeWindow);

        void SaveSettings();

        void SetFocusOnCriteria();

    }

    public class ColumnsDescriptorConverter : TypeConverter
    {
      public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
      {
         return true;
      }

      public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
      {
         return true;
      }

      public override object ConvertFrom
         (ITypeDescriptorContext context, 
            System.Globalization.CultureInfo culture, object value)
      {
           return String.Empty;
      }

      public override object ConvertTo(
            ITypeDescriptorContext context, 
            System.Globalization.CultureInfo culture, 
            object value, Type destinationType)
      {
            return new ColumnsDescriptor();
      }
    }

    [TypeConverter(typeof(ColumnsDescriptorConverter))]
    public class ColumnsDescriptor{
        public bool NotSetup{get;set;}
       

        List<string> _visibleColumns = new List<string>();
        Dictionary<string,int> _columnWidth = new Dictionary<string, int>();

        /// <summary>
        /// Returns the live backing list, so changes made through it are seen by ShowColumn and
        /// HideColumn.
        /// </summary>
        public List<string> VisibleColumns{get {return _visibleColumns;}}

        /// <summary>
        /// List.Add does not check for duplicates, so showing the same name twice lists it twice.
        /// </summary>
        public void ShowColumn(string columnName){
            _visibleColumns.Add(columnName);
        }

        /// <summary>
        /// List.Remove drops only the first match, so a name shown twice stays visible once after
        /// one call; a name that is not in the list is ignored.
        /// </summary>
        public void HideColumn(string columnName){
            _visibleColumns.Remove(columnName);
        }

        /// <summary>
        /// The indexer adds a new name or overwrites the old width, so after repeated calls the
        /// last value wins.
        /// </summary>
        public void SetColumnWidth(string columnName,int columnWidth){
            _columnWidth[columnName] = columnWidth;
        }
    }
}
