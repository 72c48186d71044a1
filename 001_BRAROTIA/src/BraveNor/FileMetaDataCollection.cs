using System;
using System.Collections.Generic;
using System.Linq;

namespace BRAROTIA.BraveNor
{
    /// <summary>
    /// Holds a collection of FileMetaData objects, used primarily by VirtualDirectory system
    /// </summary>
    [Serializable()]
    public class FileMetaDataCollection : List<FileMetaData>, ICloneable
    {
        #region ICloneable Members

        public object LockObject { get; set; } = new object();

        /// <summary>
        /// Deep copy: each entry is cloned through ICloneable, and the copy gets its own new
        /// LockObject.
        /// </summary>
        object ICloneable.Clone()
        {
            FileMetaDataCollection newCollection = new FileMetaDataCollection();

            newCollection.AddRange(this.Select(file => (FileMetaData)(file as ICloneable).Clone()));
            return newCollection;
        }

        #endregion

        /// <summary>
        /// Matches names ignoring case by upper-casing both sides. Returns the first match, or null
        /// when none matches. A null name throws.
        /// </summary>
        public FileMetaData this[string name]
        {
            get
            {
                foreach (var file in this)
                {
                    if (file.Name.ToUpper() == name.ToUpper())
                    {
                        return file;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// A null or empty path resolves to defaultPath. Otherwise each slash-separated segment
        /// must exist one level below the last, or AccessDeniedException is thrown. For example,
        /// "a/b" finds "a" at the top and then "b" inside a's Files.
        /// </summary>
        public FileMetaData ToPhysicalPath(string virtualPath, FileMetaData defaultPath)
        {
            if (string.IsNullOrEmpty(virtualPath))
            {
                return new FileMetaData
                {
                    PhysicalPath = defaultPath.ActualPath()
                };
            }

            // A trailing slash gives an empty last segment, and that segment must also match an
            // entry.
            var pathChunks = virtualPath.Split('/');

            var currentDirectory = this;

            FileMetaData actualDirectory = null;

            if (virtualPath != "")
            {
                FileMetaData directory;

                foreach (var chunk in pathChunks)
                {
                    directory = currentDirectory[chunk];
                    if (directory == null)
                    {
                        throw new AccessDeniedException(string.Format(ErrorMessages.InvalidVirtualPath, virtualPath));
                    }
                    // Each visited entry is refreshed before its Files are read for the next
                    // segment.
                    directory.Refresh();
                    currentDirectory = directory.Files;
                    actualDirectory = directory;
                }
            }
            return new FileMetaData
            {
                PhysicalPath = actualDirectory.ActualPath()
            };
        }
    }
}
