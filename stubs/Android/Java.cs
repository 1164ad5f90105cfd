// Stand-in for Mono.Android's Java.Lang types the app names (the base object, char sequences, the system clock).
namespace Java.Lang
{
    public class Object : System.IDisposable
    {
        public void Dispose() { }
    }

    public interface ICharSequence { }

    public static class JavaSystem
    {
        public static long CurrentTimeMillis() => System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }
}
