/*
 * Defines the contract for a source of code metadata tied to a solution. It covers availability
 * and initialization state, the loaded metadata list, re-initialization when the edited file
 * changes, lookup of project files by extension, and events raised on rebind and on
 * initialization. IHost exposes only Close.
 */
using System;
using System.Collections.Generic;
using ClassMetadataBrowser.Domain.Metadata;

namespace ClassMetadataBrowser.Domain
{
     public delegate void MetadataLoaded(IMetadataProvider provider);

    public interface IHost{
        void Close();
    }

    public interface IMetadataProvider
    {
        string SlnFilePath {get;}

        event EventHandler Rebind;

        event EventHandler Initialized;

        bool IsAvailable { get;}

        bool IsInitialized {get;}

        IList<MetadataObjectBase> Metadata { get;}

        void ReInitializeMetadata(string currentCodeFilePath, string newCodeFilePath);

        IList<ProjectFile> GetApplicableProjectItems(string[] applicableExtensions);

        void ExecuteSelectionCommand();
    }
}
