/*
 * Describes one file, folder or drive entry and, for folders, fills Files with the entries beneath
 * it on demand. Refresh clears Files and refills it in one of three ways: from the ready drives,
 * from a known folder named by a bracketed token in PhysicalPath, or from PhysicalPath read as a
 * literal directory. AddFiles does the listing for the token cases. ActualPath maps the same
 * tokens to real paths. For "[DEFAULT]", both Refresh and ActualPath create the braveNor folder
 * under Downloads if it is missing. The ICloneable copy takes the scalar properties and a clone of
 * Files.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace BRAROTIA.BraveNor
{
    public class FileMetaData : ICloneable
    {
        /// <summary>
        /// Starts as an empty collection that Refresh clears and refills in place; the Files setter
        /// swaps the instance itself.
        /// </summary>
        private FileMetaDataCollection _files = new FileMetaDataCollection();

        public string Name { get; set; }

        /// <summary>
        /// Byte length for files and total size for drives; folder entries made by Refresh leave it
        /// at 0.
        /// </summary>
        public long Size { get; set; }

        /// <summary>
        /// Either a real path or one of the tokens "[DRIVES]", "[DESKTOP]", "[DOWNLOADS]",
        /// "[MUSIC]", "[DOCUMENTS]", "[PICTURES]" or "[DEFAULT]" that Refresh and ActualPath
        /// recognise; drive entries store the drive name with backslashes removed, e.g. "C:".
        /// </summary>
        public string PhysicalPath { get; set; }

        public DateTime CreationDateTime { get; set; }

        public DateTime AccessedDateTime { get; set; }

        public DateTime ModifiedDateTime { get; set; }

        /// <summary>
        /// Only Folder entries are refreshed; Refresh returns at once for any other type and leaves
        /// Files untouched.
        /// </summary>
        public MetaDataType MetaDataType { get; set; }

        public FilePermissionCollection Permissions { get; set; }

        /// <summary>
        /// Content serialization makes a designer write out the entries of the collection rather
        /// than assign a new collection.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(true)]
        public FileMetaDataCollection Files
        {
            get { return this._files; }
            set { this._files = value; }
        }

        public IOCollection Transfers { get; set; }

        /// <summary>
        /// Files is cleared before the try, so if listing fails part way the entries added so far
        /// stay, and the exception is swallowed by the outer catch.
        /// </summary>
        public void Refresh()
        {
            if (this.MetaDataType != MetaDataType.Folder)
            {
                return;
            }

            this._files.Clear();
            try
            {              
                // Bracketed tokens act as virtual roots; any other value, including a drive
                // entry's "C:", falls to the default branch and is read as a directory path.
                switch(this.PhysicalPath)
                {
                    case "[DRIVES]":
                        {
                            var drives = System.IO.DriveInfo.GetDrives();
                            foreach (var drive in drives)
                            {
                                // Drives that are not ready are skipped, and an exception while
                                // building one drive's entry (reading TotalSize, for instance)
                                // drops only that drive.
                                if (drive.IsReady)
                                {
                                    try
                                    {
                                        // Name takes the first character of the drive name, so
                                        // "C:\" gives "Drive C"; PhysicalPath strips the backslash
                                        // to "C:", which the default branch later extends with a
                                        // separator.
                                        var fileMetaData = new FileMetaData
                                        {
                                            Name = "Drive " + drive.Name[0],
                                            Size = drive.TotalSize,
                                            MetaDataType = MetaDataType.Folder,
                                            PhysicalPath = drive.Name.Replace("\\","")
                                            
                                        };
                                        this._files.Add(fileMetaData);
                                    }
                                    catch
                                    {
                                    }
                                }              
                            }
                            break;
                        }
                    case "[DESKTOP]":
                        // Known-folder tokens list the resolved real folder through AddFiles, so
                        // child entries get real paths, not paths under the token.
                        AddFiles(KnownFolders.GetPath(KnownFolder.Desktop));
                        break;
                        
                    case "[DOWNLOADS]":
                        AddFiles(KnownFolders.GetPath(KnownFolder.Downloads));        
                        break;
                    case "[MUSIC]":
                        AddFiles(KnownFolders.GetPath(KnownFolder.Music));       
                        break;

                    case "[DOCUMENTS]":
                        AddFiles(KnownFolders.GetPath(KnownFolder.Documents));
                        break;
                    case "[PICTURES]":
                        AddFiles(KnownFolders.GetPath(KnownFolder.Pictures));
                        break;
                    case "[DEFAULT]":
                    {
                        // The braveNor folder inside Downloads is created on first use so the
                        // listing that follows does not fail on a missing directory.
                        var defaultDirectory = Path.Combine(KnownFolders.GetPath(KnownFolder.Downloads), "braveNor");
                        if (!Directory.Exists(defaultDirectory))
                        {
                            System.IO.Directory.CreateDirectory(defaultDirectory);        
                        }
                        AddFiles(defaultDirectory);
                        break;
                    }
                    default:
                        // The separator is appended so a bare drive path such as "C:" names the
                        // drive root ("C:\") rather than the current directory on that drive.
                        var directoryInfo = new DirectoryInfo(this.PhysicalPath + Path.DirectorySeparatorChar);
                        // Folders are added before files, each group in the order the file system
                        // returns it; folder entries carry no Size.
                        DirectoryInfo[] directories = directoryInfo.GetDirectories("*.*");
                        foreach (DirectoryInfo directory in directories)
                        {
                            var fileMetaData = new FileMetaData();
                            this._files.Add(fileMetaData);
                            fileMetaData.Name = directory.Name;
                            fileMetaData.ModifiedDateTime = directory.LastWriteTime;
                            fileMetaData.CreationDateTime = directory.CreationTime;
                            // Child paths are built by plain concatenation, e.g. "C:" and
                            // "Windows" give "C:\Windows", which stays a valid path for a later
                            // Refresh of that child.
                            fileMetaData.PhysicalPath = this.PhysicalPath + Path.DirectorySeparatorChar + directory.Name;
                            fileMetaData.MetaDataType = MetaDataType.Folder;
                        }
                        var files = directoryInfo.GetFiles("*.*");
                        foreach (var file in files)
                        {
                            var fileMetaData = new FileMetaData();
                            this._files.Add(fileMetaData);
                            fileMetaData.Name = file.Name;
                            fileMetaData.Size = file.Length;
                            fileMetaData.ModifiedDateTime = file.LastWriteTime;
                            fileMetaData.CreationDateTime = file.CreationTime;
                            fileMetaData.PhysicalPath = this.PhysicalPath + Path.DirectorySeparatorChar + file.Name;
                            fileMetaData.MetaDataType = MetaDataType.File;
                        }
                        break;
                }
                }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Lists one real directory into Files the way Refresh's default branch does, but it joins
        /// child paths onto adir with no trailing separator added first. It does not clear Files;
        /// exceptions from a missing or unreadable directory reach Refresh's catch.
        /// </summary>
        private void AddFiles(string adir)
        {
            var directoryInfo = new DirectoryInfo(adir);
            DirectoryInfo[] directories = directoryInfo.GetDirectories("*.*");
            foreach (DirectoryInfo directory in directories)
            {
                var fileMetaData = new FileMetaData();
                this._files.Add(fileMetaData);
                fileMetaData.Name = directory.Name;
                fileMetaData.ModifiedDateTime = directory.LastWriteTime;
                fileMetaData.CreationDateTime = directory.CreationTime;
                fileMetaData.PhysicalPath = adir + Path.DirectorySeparatorChar + directory.Name;
                fileMetaData.MetaDataType = MetaDataType.Folder;
            }
            var files = directoryInfo.GetFiles("*.*");
            foreach (var file in files)
            {
                var fileMetaData = new FileMetaData();
                this._files.Add(fileMetaData);
                fileMetaData.Name = file.Name;
                fileMetaData.Size = file.Length;
                fileMetaData.ModifiedDateTime = file.LastWriteTime;
                fileMetaData.CreationDateTime = file.CreationTime;
                fileMetaData.PhysicalPath = adir + Path.DirectorySeparatorChar + file.Name;
                fileMetaData.MetaDataType = MetaDataType.File;
            }
        }

        // مسیر واقعی فولدرهای خاص
        public string ActualPath()
        {
            // Maps the known-folder tokens to real paths and returns any other value unchanged,
            // including "[DRIVES]" and plain paths.
            switch (this.PhysicalPath)
            {
                case ("[DESKTOP]"):
                    return KnownFolders.GetPath(KnownFolder.Desktop);
                case ("[DOCUMENTS]"):
                    return KnownFolders.GetPath(KnownFolder.Documents);
                case ("[DOWNLOADS]"):
                    return KnownFolders.GetPath(KnownFolder.Downloads);
                case ("[PICTURES]"):
                    return KnownFolders.GetPath(KnownFolder.Pictures);
                case ("[MUSIC]"):
                    return KnownFolders.GetPath(KnownFolder.Music);
                case ("[DEFAULT]"):
                {
                        // Same folder and side effect as Refresh's "[DEFAULT]" case: asking for
                        // the path creates the directory when it is absent.
                        var defaultDirectory = Path.Combine(KnownFolders.GetPath(KnownFolder.Downloads), "braveNor");
                        if (!Directory.Exists(defaultDirectory))
                        {
                            System.IO.Directory.CreateDirectory(defaultDirectory);
                        }
                        return defaultDirectory;
                }
                default:
                {
                    return PhysicalPath;
                }
            }

        }

        #region ICloneable Members

        /// <summary>
        ///     Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        ///     A new object that is a copy of this instance.
        /// </returns>
        object ICloneable.Clone()
        {
            // Permissions is assigned as is, Transfers is left unset on the copy, and Files goes
            // through the collection's own ICloneable.Clone and a cast back.
            var result = new FileMetaData();

            result.ModifiedDateTime = this.ModifiedDateTime;
            result.Name = this.Name;
            result.Size = this.Size;
            result.PhysicalPath = this.PhysicalPath;
            result.CreationDateTime = this.CreationDateTime;
            result.ModifiedDateTime = this.ModifiedDateTime;
            result.Permissions = this.Permissions;
            result.MetaDataType = this.MetaDataType;
            // A null Files, possible through the setter, leaves the copy with its own fresh empty
            // collection.
            if (this.Files != null)
            {
                result.Files = (FileMetaDataCollection) ((ICloneable) this.Files).Clone();
            }
            return result;
        }

        #endregion
    }
}
