/*
 * Chooses a bitmap icon for a metadata element by acting as its visitor: each Visit overload
 * handles one element kind and stores its choice in Icon. Every overload follows one pattern: it
 * tests the access flags in a fixed order (internal, private, protected) and falls back to the
 * plain icon, so the first true flag decides.
 */
using ClassMetadataBrowser.Domain;
using ClassMetadataBrowser.Domain.Metadata;
using System.Collections.Generic;
using System.Drawing;

namespace ClassMetadataBrowser.UI
{
    /// <summary>
    /// Icon holds only the result of the latest Visit call, so a single instance reused across
    /// elements overwrites it each time; read it right after visiting.
    /// </summary>
    internal class MetadataImage : IMetadataVisitor
    {
        /// <summary>
        /// Stays null until a Visit overload runs; the private setter means only the visitor
        /// methods choose the icon.
        /// </summary>
        public Bitmap Icon { get; private set; }
        private static Dictionary<Bitmap, System.Windows.Media.Imaging.BitmapImage> _cache = new Dictionary<Bitmap, System.Windows.Media.Imaging.BitmapImage>();
        #region IMetadataVisitor 
        /// <summary>
        /// Internal is tested before protected, so an element with both IsInternal and IsProptected
        /// true gets ClassFriend rather than ClassProtected; reordering these branches changes
        /// which icon such members show.
        /// </summary>
        void IMetadataVisitor.Visit(ClassMetadata obj)
        {
            if (obj.IsInternal)
                Icon = Resources.ClassFriend;
            else if (obj.IsPrivate)
                Icon = Resources.ClassPrivate;
            else if (obj.IsProptected)
                Icon = Resources.ClassProtected;
            else
                Icon = Resources.Class;
        }
        void IMetadataVisitor.Visit(DelegateMetadata obj)
        {
            if (obj.IsInternal)
                Icon = Resources.DelegateFriend;
            else if (obj.IsPrivate)
                Icon = Resources.DelegatePrivate;
            else if (obj.IsProptected)
                Icon = Resources.DelegateProtected;
            else
                Icon = Resources.Delegate;
        }
        void IMetadataVisitor.Visit(EnumMetdata obj)
        {
            if (obj.IsInternal)
                Icon = Resources.EnumFriend;
            else if (obj.IsPrivate)
                Icon = Resources.EnumPrivate;
            else if (obj.IsProptected)
                Icon = Resources.EnumProtected;
            else
                Icon = Resources.Enum;
        }
        void IMetadataVisitor.Visit(EventMetadata obj)
        {
            if (obj.IsInternal)
                Icon = Resources.EventFriend;
            else if (obj.IsPrivate)
                Icon = Resources.EventPrivate;
            else if (obj.IsProptected)
                Icon = Resources.EventProtected;
            else
                Icon = Resources.Event;
        }
        void IMetadataVisitor.Visit(InterfaceMetdata obj)
        {
            if (obj.IsInternal)
                Icon = Resources.InterfaceFriend;
            else if (obj.IsPrivate)
                Icon = Resources.InterfacePrivate;
            else if (obj.IsProptected)
                Icon = Resources.InterfaceProtected;
            else
                Icon = Resources.Interface;
        }
        /// <summary>
        /// The final else covers any element with none of the three flags set, which is shown with
        /// the unmarked Method icon.
        /// </summary>
        void IMetadataVisitor.Visit(MethodMetadata obj)
        {
            if (obj.IsInternal)
                Icon = Resources.MethodFriend;
            else if (obj.IsPrivate)
                Icon = Resources.MethodPrivate;
            else if (obj.IsProptected)
                Icon = Resources.MethodProtected;
            else
                Icon = Resources.Method;
        }
        void IMetadataVisitor.Visit(PropertyMetadata obj)
        {
            if (obj.IsInternal)
                Icon = Resources.PropertyFriend;
            else if (obj.IsPrivate)
                Icon = Resources.PropertyPrivate;
            else if (obj.IsProptected)
                Icon = Resources.PropertyProtected;
            else
                Icon = Resources.Property;
        }
        /// <summary>
        /// Each overload must assign Icon on every path, as here, or a reused instance would keep
        /// the icon of the previous element.
        /// </summary>
        void IMetadataVisitor.Visit(StructMetadata obj)
        {
            if (obj.IsInternal)
                Icon = Resources.StructFriend;
            else if (obj.IsPrivate)
                Icon = Resources.StructPrivate;
            else if (obj.IsProptected)
                Icon = Resources.StructProtected;
            else
                Icon = Resources.Struct;
        }
        #endregion
    }
}
