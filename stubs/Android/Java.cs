// Stand-in for Mono.Android's Java.Lang types the app names (the base object, boxed ints, char sequences, the system clock).
namespace Java.Lang
{
    public class Object : System.IDisposable
    {
        public void Dispose() { }
        public static implicit operator Object(int value) => new Integer(value);
        public static explicit operator int(Object value) => ((Integer)value).IntValue();
    }

    public sealed class Integer : Object
    {
        readonly int value;
        public Integer(int value) { this.value = value; }
        public int IntValue() => value;
    }

    public interface ICharSequence { }

    public static class JavaSystem
    {
        public static long CurrentTimeMillis() => System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }
}
