/*
 * Declares one Visit overload per metadata subclass. Each subclass's Accept calls Visit(this), and
 * the compile-time type of this picks the matching overload, so a visitor handles each kind
 * without type checks or casts.
 */
using ClassMetadataBrowser.Domain.Metadata;

namespace ClassMetadataBrowser.Domain
{
    public interface IMetadataVisitor{
        void Visit(ClassMetadataBrowser.Domain.Metadata.ClassMetadata obj);
        void Visit(ClassMetadataBrowser.Domain.Metadata.DelegateMetadata obj);
        void  Visit(ClassMetadataBrowser.Domain.Metadata.EnumMetdata obj);
        void Visit(ClassMetadataBrowser.Domain.Metadata.EventMetadata obj);
        void Visit(ClassMetadataBrowser.Domain.Metadata.InterfaceMetdata obj);
        void Visit(ClassMetadataBrowser.Domain.Metadata.MethodMetadata obj);
        void Visit(ClassMetadataBrowser.Domain.Metadata.PropertyMetadata obj);
        void Visit(ClassMetadataBrowser.Domain.Metadata.StructMetadata obj);
    }
}
