// Stand-in for the old SharpCompress reader API (SharpCompress.Reader, Options, ExtractOptions, Entry.FilePath), handing on to SharpCompress 0.34's Readers.
using System;
using System.IO;
using SharpCompress.Common;

namespace SharpCompress.Common
{
    [Flags]
    public enum Options
    {
        None = 0,
        KeepStreamsOpen = 1,
    }

    [Flags]
    public enum ExtractOptions
    {
        None = 0,
        ExtractFullPath = 1,
        Overwrite = 2,
    }
}

namespace SharpCompress.Reader
{
    public static class ReaderFactory
    {
        /// <summary>Opens any archive that SharpCompress.Readers.ReaderFactory reads (zip, rar, 7z, tar, gzip...).</summary>
        public static IReader Open(Stream stream, Options options)
        {
            var readerOptions = new SharpCompress.Readers.ReaderOptions();
            readerOptions.LeaveStreamOpen = (options & Options.KeepStreamsOpen) != 0;
            return new ReaderAdapter(SharpCompress.Readers.ReaderFactory.Open(stream, readerOptions));
        }
    }

    public interface IReader : IDisposable
    {
        ReaderEntry Entry { get; }
        bool MoveToNextEntry();
        void WriteEntryToDirectory(string destinationDirectory, ExtractOptions options);
    }

    /// <summary>A forward-only archive reader over SharpCompress.Readers.IReader.</summary>
    internal class ReaderAdapter : IReader
    {
        private readonly SharpCompress.Readers.IReader _reader;

        internal ReaderAdapter(SharpCompress.Readers.IReader reader)
        {
            _reader = reader;
        }

        public ReaderEntry Entry
        {
            get { return new ReaderEntry(_reader.Entry); }
        }

        public bool MoveToNextEntry()
        {
            return _reader.MoveToNextEntry();
        }

        /// <summary>
        /// ExtractFullPath keeps the entry's folders under destinationDirectory; without Overwrite an
        /// existing file makes it throw IOException. A missing destinationDirectory is created, as the
        /// old API did (0.34 throws instead).
        /// </summary>
        public void WriteEntryToDirectory(string destinationDirectory, ExtractOptions options)
        {
            Directory.CreateDirectory(destinationDirectory);
            var extraction = new ExtractionOptions();
            extraction.ExtractFullPath = (options & ExtractOptions.ExtractFullPath) != 0;
            extraction.Overwrite = (options & ExtractOptions.Overwrite) != 0;
            SharpCompress.Readers.IReaderExtensions.WriteEntryToDirectory(_reader, destinationDirectory, extraction);
        }

        public void Dispose()
        {
            _reader.Dispose();
        }
    }

    /// <summary>The current entry, with the old name FilePath for its path inside the archive.</summary>
    public class ReaderEntry
    {
        private readonly IEntry _entry;

        internal ReaderEntry(IEntry entry)
        {
            _entry = entry;
        }

        public string FilePath { get { return _entry.Key; } }
        public long CompressedSize { get { return _entry.CompressedSize; } }
        public bool IsDirectory { get { return _entry.IsDirectory; } }
    }
}
