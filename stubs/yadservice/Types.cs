// Stand-in for the backend's data types: the shapes the app's proxy reads, and the seed file's records.
using System.Xml.Serialization;

namespace yadservice;

public enum activeReport { successful, notRegistered, wrongCode, codeExpired }
public enum grade { daneshamooz, daneshjoo, saayer }
public enum field { riazi, tajrobi, ensaani, faniherfeyi, saayer, fani, pezeshki, oloompaaye, olomensaani, honar }
public enum gender { male, female }
public enum deviceType { android, ios }
public enum edition { aval = 1, dovom, sevom, chaharom, panjom }

public class sessionInfo { public int sessionId; public string token; public int userId; }
public class updateInfo { public bool need; public bool force; public string message; public string urlToDownload; }
public class basket { public int id; public string name; public bool showAsBanner; }
public class group { public int id; public string title; public byte[] thumb; public bool isEndOfChain; }
public class comment { public string name; public string com; public int rate; }
public class pack
{
    public int id; public string Title; public string corpName; public string Description; public int price;
    public edition edition; public DateTime updateDate; public string groupTitle; public double rate;
    public int totalDownload; public int size; public int totalCards; public int sampleCount; public bool hasPicture;
}

// The seed file (seed.json) and the state the server keeps while it runs.
public class seed
{
    public release release { get; set; }
    public List<seedGroup> groups { get; set; } = new();
    public List<seedBasket> baskets { get; set; } = new();
    public List<seedPack> packs { get; set; } = new();
    public List<seedComment> comments { get; set; } = new();
    public List<seedUser> users { get; set; } = new();
    public List<seedPromotion> promotionCodes { get; set; } = new();
}
public class release { public int versionCode { get; set; } public int minVersionCode { get; set; } public string message { get; set; } public string url { get; set; } }
public class seedGroup { public int id { get; set; } public int parent { get; set; } public string title { get; set; } }
public class seedBasket { public int id { get; set; } public string name { get; set; } public bool showAsBanner { get; set; } public List<int> packs { get; set; } = new(); }
public class seedCard { public string q { get; set; } public string a { get; set; } public string[] tags { get; set; } public bool picture { get; set; } }
public class seedPack
{
    public int id { get; set; } public int group { get; set; } public string title { get; set; } public string corp { get; set; }
    public string description { get; set; } public int price { get; set; } public edition edition { get; set; }
    public DateTime updateDate { get; set; } public int totalDownload { get; set; } public int sampleCount { get; set; }
    public bool hasPicture { get; set; } public List<seedCard> cards { get; set; } = new();
}
public class seedComment { public int pack { get; set; } public string name { get; set; } public string text { get; set; } public int rate { get; set; } }
public class seedUser
{
    public int id { get; set; } public string phone { get; set; } public string name { get; set; } public string email { get; set; }
    public bool registered { get; set; } = true; public int balance { get; set; }
    public List<int> owned { get; set; } = new(); public List<string> devices { get; set; } = new();
    public List<string> usedCodes { get; set; } = new(); public Dictionary<string, int> payloads { get; set; } = new();
}
public class seedPromotion { public string code { get; set; } public int amount { get; set; } }
public class session { public int id; public string token; public seedUser user; public string device; public int code; public DateTime sent; public bool checkedCode, active; }
