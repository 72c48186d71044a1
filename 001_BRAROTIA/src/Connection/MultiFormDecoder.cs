using System;
using System.IO;
using BRAROTIA.Common;

namespace BRAROTIA.Connection
{
    /// <summary>
    /// This decoder scans a multipart body for the boundary and header lines, and registers each
    /// part in RequestParameters under its name.
    /// </summary>
    public class MultiFormDecoder
    {
        /// <summary>
        /// The stream must be seekable, because every pass seeks to CurrentReadLocation and part
        /// values are copied back out by position.
        /// </summary>
        public MultiFormDecoder(RequestParameters requestParameters, string boundary, Stream stream)
        {
            Boundary = boundary;
            Stream = stream;
            RequestParameters = requestParameters;
        }

        public int CurrentReadLocation { get; set; }

        private string Boundary { get; set; }

        private RequestParameters RequestParameters { get; set; }

        private Stream Stream { get; set; }

        public int BoundaryLocation { get; set; }

        private int FirstPosition { get; set; }

        private int SecondPosition { get; set; }

        public RequestParameter CurrentRequestParameter { get; set; }

        public MultiFormDecoderLocation Location { get; set; }

        private int bufferSize = 32767;

        /// <summary>
        /// Reads in chunks until Read returns 0. BoundaryLocation, Location and the positions carry
        /// over between chunks, so a boundary or line split across two chunks is still tracked.
        /// </summary>
        public void AddValue()
        {
            var buffer = new byte[bufferSize];
            int read;

            do
            {
                // Copies made inside the loop move Stream.Position, so each pass seeks back to
                // where the last read ended.
                Stream.Position = CurrentReadLocation;
                read = Stream.Read(buffer, 0, bufferSize);
                CurrentReadLocation += read;

                for (int i = 0; i < read; i++)
                {
                    // BoundaryLocation counts how many boundary characters have matched in a row.
                    // Any other byte resets it to zero, unless only the boundary's leading '-'s
                    // have matched and another '-' comes: the line "------x" still ends in "----x".
                    if (BoundaryLocation < Boundary.Length && buffer[i] == Boundary[BoundaryLocation])
                    {
                        BoundaryLocation++;

                        // The value ends before the "\r\n--" that leads the boundary.
                        SecondPosition = i + CurrentReadLocation - read + 1 - Boundary.Length - 4;
                        // Once the whole boundary has matched and a part is open, the bytes
                        // between FirstPosition and SecondPosition become that part's value.
                        if (BoundaryLocation == Boundary.Length && CurrentRequestParameter != null)
                        {
                            CurrentRequestParameter.Stream = new StringStream();
                            StreamUtility.CopyToStream(Stream, CurrentRequestParameter.Stream, FirstPosition,
                                SecondPosition);
                        }

                        if (BoundaryLocation == Boundary.Length)
                        {
                            Location = MultiFormDecoderLocation.ReadingBoundary;
                            FirstPosition = i + CurrentReadLocation - read;
                        }
                    }
                    else
                    {
                        BoundaryLocation = buffer[i] == Boundary[0] && Boundary.Substring(0, BoundaryLocation).Trim(Boundary[0]) == "" ? BoundaryLocation : 0;
                    }

                    // A carriage return marks the end of a boundary or header line. The line is
                    // handled when the line feed arrives.
                    if (buffer[i] == '\r')
                    {
                        switch (Location)
                        {
                            case MultiFormDecoderLocation.ReadingBoundary:
                                Location = MultiFormDecoderLocation.ReadingBoundaryLine;
                                break;

                            case MultiFormDecoderLocation.ReadingHeaderContent:
                                Location = MultiFormDecoderLocation.ReadingHeaderContentLine;
                                break;
                        }
                        SecondPosition = i + CurrentReadLocation - read;
                    }

                    if (buffer[i] == 10)
                    {
                        switch (Location)
                        {
                            case MultiFormDecoderLocation.ReadingBoundaryLine:
                                using (var memory = new StringStream())
                                {
                                    StreamUtility.CopyToStream(Stream, memory, FirstPosition, SecondPosition);
                                    // The copy moved the stream, so it is put back where the next
                                    // chunk read expects it.
                                    Stream.Position = CurrentReadLocation;

                                    // Each boundary line starts a new part. The text of the
                                    // boundary line itself is discarded.
                                    CurrentRequestParameter = new RequestParameter();
                                }
                                Location = MultiFormDecoderLocation.ReadingHeaderContent;
                                // A part stays text unless a "filename" key appears in its
                                // headers.
                                CurrentRequestParameter.RequestStreamType = RequestContentType.Text;
                                break;

                            case MultiFormDecoderLocation.ReadingHeaderContentLine:
                                using (var memory = new StringStream())
                                {
                                    StreamUtility.CopyToStream(Stream, memory, FirstPosition, SecondPosition);
                                    Stream.Position = CurrentReadLocation;

                                    // A blank line ends the headers. The break leaves the switch,
                                    // not the loop, so FirstPosition still moves past the line
                                    // feed.
                                    if (memory.StringData.Trim() == "")
                                    {
                                        Location = MultiFormDecoderLocation.ReadingContent;
                                        break;
                                    }

                                    // Each ';'-separated piece is split at its first ':' or '='
                                    // and its key compared, case-sensitively, after trimming.
                                    // Values are kept untrimmed; the name loses its quotes.
                                    var parameters = memory.StringData.Split(';');

                                    foreach (var prm in parameters)
                                    {
                                        var pair = prm.Split(new[] { ':', '=' }, 2);

                                        if (pair[0].Trim() == "Content-Disposition") CurrentRequestParameter.ContentDispositionType = ContentDispositionType.FormData;

                                        if (pair[0].Trim() == "name" && pair.Length > 1)
                                        {
                                            RequestParameters.Add(pair[1].Trim().Trim('"'),CurrentRequestParameter);
                                            CurrentRequestParameter.ContentDispositionType = ContentDispositionType.FormData;
                                        }
                                        if (pair[0].Trim() == "filename")
                                            CurrentRequestParameter.RequestStreamType = RequestContentType.File;

                                        if (pair[0].Trim() == "Content-Type" && pair.Length > 1)
                                            CurrentRequestParameter.ContentType = pair[1];
                                    }
                                    Location = MultiFormDecoderLocation.ReadingHeaderContent;

                                }
                                break;

                            // A line feed inside a value ends no line; continue leaves
                            // FirstPosition at the value's start.
                            case MultiFormDecoderLocation.ReadingContent:
                                continue;

                            default:
                                throw new ArgumentOutOfRangeException();
                        }

                        // The next line or value starts just after this line feed.
                        FirstPosition = i + CurrentReadLocation - read + 1;
                    }
                }
            } while (read > 0);
        }
    }
}
