/*
 * Chooses a bitmap icon for a metadata object from its kind and its access flags, as a visitor. A
 * caller passes one instance to a metadata object's Accept, which calls back into the matching
 * Visit, and then reads Icon. MembersList.Bind does this with a single instance for every member,
 * so each visit overwrites the icon chosen before it.
 */
namespace ClassMetadataBrowser
{
    using System.Collections.Generic;
    using System.Drawing;

    using ClassMetadataBrowser.Domain;
    using ClassMetadataBrowser.Domain.Metadata;

    using Icons = ClassMetadataBrowser.UI.Resources;

    /// <summary>
    /// The Visit methods are explicit interface implementations, so they can only be called through
    /// an IMetadataVisitor reference.
    /// </summary>
    internal class MetadataImage : IMetadataVisitor
    {
        /// <summary>
        /// Holds the icon from the most recent Visit call. It is null until the first visit.
        /// </summary>
        public Bitmap Icon { get; private set; }

        void IMetadataVisitor.Visit(ClassMetadata obj)
        {
            // The first flag that is true wins, checked as internal, then private, then protected.
            // An object with both IsInternal and IsProptected set gets ClassFriend, and one with
            // none of the three set gets the plain Class icon.
            if (obj.IsInternal)
                Icon = Icons.ClassFriend;
            else
                if (obj.IsPrivate)
                    Icon = Icons.ClassPrivate;
                else
                    if (obj.IsProptected)
                        Icon = Icons.ClassProtected;
                    else
                        Icon = Icons.Class;
        }

        void IMetadataVisitor.Visit(DelegateMetadata obj)
        {
            if (obj.IsInternal)
                Icon = Icons.DelegateFriend;
            else
                if (obj.IsPrivate)
                    Icon = Icons.DelegatePrivate;
                else
                    if (obj.IsProptected)
                        Icon = Icons.DelegateProtected;
                    else
                        Icon = Icons.Delegate;
        }

        /// <summary>
        /// Enum, interface and struct visits use the same order of checks, each with its own icon
        /// set.
        /// </summary>
        void IMetadataVisitor.Visit(EnumMetdata obj)
        {
            if (obj.IsInternal)
                Icon = Icons.EnumFriend;
            else
                if (obj.IsPrivate)
                    Icon = Icons.EnumPrivate;
                else
                    if (obj.IsProptected)
                        Icon = Icons.EnumProtected;
                    else
                        Icon = Icons.Enum;
        }

        void IMetadataVisitor.Visit(EventMetadata obj)
        {
            if (obj.IsInternal)
                Icon = Icons.EventFriend;
            else
                if (obj.IsPrivate)
                    Icon = Icons.EventPrivate;
                else
                    if (obj.IsProptected)
                        Icon = Icons.EventProtected;
                    else
                        Icon = Icons.Event;
        }

        void IMetadataVisitor.Visit(InterfaceMetdata obj)
        {
            if (obj.IsInternal)
                Icon = Icons.InterfaceFriend;
            else
                if (obj.IsPrivate)
                    Icon = Icons.InterfacePrivate;
                else
                    if (obj.IsProptected)
                        Icon = Icons.InterfaceProtected;
                    else
                        Icon = Icons.Interface;
        }

        /// <summary>
        /// For members, the same order applies: an internal protected method still gets
        /// MethodFriend.
        /// </summary>
        void IMetadataVisitor.Visit(MethodMetadata obj)
        {
            if (obj.IsInternal)
                Icon = Icons.MethodFriend;
            else
                if (obj.IsPrivate)
                    Icon = Icons.MethodPrivate;
                else
                    if (obj.IsProptected)
                        Icon = Icons.MethodProtected;
                    else
                        Icon = Icons.Method;
        }

        void IMetadataVisitor.Visit(PropertyMetadata obj)
        {
            if (obj.IsInternal)
                Icon = Icons.PropertyFriend;
            else
                if (obj.IsPrivate)
                    Icon = Icons.PropertyPrivate;
                else
                    if (obj.IsProptected)
                        Icon = Icons.PropertyProtected;
                    else
                        Icon = Icons.Property;
        }

        void IMetadataVisitor.Visit(StructMetadata obj)
        {
            // A struct with no access flag set falls through to the plain Struct icon.
            if (obj.IsInternal)
                Icon = Icons.StructFriend;
            else
                if (obj.IsPrivate)
                    Icon = Icons.StructPrivate;
                else
                    if (obj.IsProptected)
                        Icon = Icons.StructProtected;
                    else
                        Icon = Icons.Struct;
        }
    }
}
