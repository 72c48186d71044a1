namespace BRAROTIA.Common
{
    public interface IThreadSafeObject
    {
        object LockObject { get; set; }
        void Lock();
        void Unlock();
    }

    public interface IConnectable
    {
        void Add(object value);
        void Remove(object value);
    }

    public enum StorageEncoding
    {
        AnsiString,
        Utf8,
        Utf7,
        Unicode,
        Utf32
    }
}
