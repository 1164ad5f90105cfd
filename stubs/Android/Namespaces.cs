// Stand-in for Mono.Android: the types the app's data layer names before the screens' types land.
namespace Android.Content { public class Context { } }
namespace Android.Graphics { public class Bitmap { } }
