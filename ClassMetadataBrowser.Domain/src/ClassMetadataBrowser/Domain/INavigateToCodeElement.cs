/*
 * Lets a metadata object hand itself to whatever opens its source location.
 */
namespace ClassMetadataBrowser.Domain
{
    public interface INavigateToCodeElement
    {
         void Navigate(MetadataObjectBase obj);
    }
}
