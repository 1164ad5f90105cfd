// Stand-in for the backend's SOAP web service: sign-in, catalogue, wallet and pack files on its own state.
using System.Runtime.Serialization.Formatters.Binary;
using System.ServiceModel;

namespace yadservice;

[ServiceContract(Name = "WebService", Namespace = "http://tempuri.org/")]
public interface IWebService
{
    [OperationContract] sessionInfo generateSMSCodeAndSend(string apiKey, string phone, string deviceId, deviceType type);
    [OperationContract] activeReport activeSession(string apiKey, string token, string deviceId, int code);
    [OperationContract] bool registerUser(string apiKey, string token, string deviceId, string name, string email, string inviteCode, grade grade, field field, gender gender);
    [OperationContract] string getName(string apiKey, int sessionId, string deviceId, string token);
    [OperationContract] basket[] getBaskets(string requestToken);
    [OperationContract] pack[] getPkgsByBasketId(string requestToken, int basketId);
    [OperationContract] updateInfo checkForUpdate(string requestToken, int versionCode);
    [OperationContract] group[] getGroupsByParrentId(string apiKey, int parrentId);
    [OperationContract] pack[] getPackagesByGroupId(string apiKey, int groupId);
    [OperationContract] pack[] searchAQuery(string apiKey, string query);
    [OperationContract] pack[] getOwnedPackages(string apiKey, int sessionId, string deviceId, string token);
    [OperationContract] int getBalance(string apiKey, int sessionId, string deviceId, string token);
    [OperationContract] string usePromotionCode(string apiKey, int sessionId, string deviceId, string token, string code);
    [OperationContract] string generatePayload(string apiKey, int sessionId, string deviceId, string token, int amount);
    [OperationContract] bool bazzarChargeWallet(string apiKey, int sessionId, string deviceId, string token, string purchaseToken, string payload);
    [OperationContract] comment[] getCommentsByPackId(string apiKey, int packId);
    [OperationContract] string buyPackage(string apiKey, int sessionId, string deviceId, string token, int packId);
    [OperationContract] byte[] downloadPackage(string apiKey, int sessionId, string deviceId, string token, int packId);
    [OperationContract] byte[] getSamplePic(string apiKey, int packId, int index);
}

public class WebService(seed db, IConfiguration config) : IWebService
{
    readonly List<session> sessions = new();
    readonly TimeSpan codeLife = TimeSpan.FromSeconds(config.GetValue("smsCodeSeconds", 120));

    static string phoneKey(string phone) => new string(phone.Where(char.IsDigit).ToArray()) is var d && d.Length > 10 ? d[^10..] : d;

    public sessionInfo generateSMSCodeAndSend(string apiKey, string phone, string deviceId, deviceType type)
    {
        lock (db)
        {
            var user = db.users.FirstOrDefault(u => phoneKey(u.phone) == phoneKey(phone));
            if (user != null && !user.devices.Contains(deviceId) && user.devices.Count >= 3)
                return new sessionInfo { token = "0" };
            if (user == null)
                db.users.Add(user = new seedUser { id = db.users.Max(u => u.id) + 1, phone = phone, registered = false });
            var s = new session { id = sessions.Count + 1, token = Guid.NewGuid().ToString("N"), user = user, device = deviceId, code = Random.Shared.Next(100000, 1000000), sent = DateTime.UtcNow };
            sessions.Add(s);
            Console.WriteLine($"SMS to {phone}: {s.code}");
            return new sessionInfo { sessionId = s.id, token = s.token, userId = user.id };
        }
    }

    public activeReport activeSession(string apiKey, string token, string deviceId, int code)
    {
        lock (db)
        {
            var s = sessions.FirstOrDefault(x => x.token == token && x.device == deviceId);
            if (s == null || s.code != code) return activeReport.wrongCode;
            if (DateTime.UtcNow - s.sent > codeLife) return activeReport.codeExpired;
            s.checkedCode = true;
            if (!s.user.registered) return activeReport.notRegistered;
            signIn(s);
            return activeReport.successful;
        }
    }

    public bool registerUser(string apiKey, string token, string deviceId, string name, string email, string inviteCode, grade grade, field field, gender gender)
    {
        lock (db)
        {
            var s = sessions.FirstOrDefault(x => x.token == token && x.device == deviceId && x.checkedCode);
            if (s == null || s.user.registered || string.IsNullOrWhiteSpace(name)) return false;
            (s.user.name, s.user.email, s.user.registered) = (name, email, true);
            signIn(s);
            return true;
        }
    }

    void signIn(session s)
    {
        s.active = true;
        if (!s.user.devices.Contains(s.device)) s.user.devices.Add(s.device);
    }

    seedUser user(int sessionId, string deviceId, string token) =>
        sessions.FirstOrDefault(s => s.id == sessionId && s.device == deviceId && s.token == token && s.active)?.user
        ?? throw new FaultException("نشست نامعتبر است");

    public string getName(string apiKey, int sessionId, string deviceId, string token) { lock (db) return user(sessionId, deviceId, token).name; }

    public basket[] getBaskets(string requestToken) => db.baskets.Select(b => new basket { id = b.id, name = b.name, showAsBanner = b.showAsBanner }).ToArray();

    public pack[] getPkgsByBasketId(string requestToken, int basketId) =>
        db.baskets.Where(b => b.id == basketId).SelectMany(b => b.packs).Select(id => toPack(db.packs.First(p => p.id == id))).ToArray();

    public updateInfo checkForUpdate(string requestToken, int versionCode) => new updateInfo
    {
        need = versionCode < db.release.versionCode, force = versionCode < db.release.minVersionCode,
        message = db.release.message, urlToDownload = db.release.url
    };

    public group[] getGroupsByParrentId(string apiKey, int parrentId) => db.groups.Where(g => g.parent == parrentId)
        .Select(g => new group { id = g.id, title = g.title, isEndOfChain = !db.groups.Any(c => c.parent == g.id) }).ToArray();

    public pack[] getPackagesByGroupId(string apiKey, int groupId) => db.packs.Where(p => p.group == groupId).Select(toPack).ToArray();

    public pack[] searchAQuery(string apiKey, string query) => db.packs.Where(p => new[] { p.title, p.corp, p.description }
        .Any(t => t != null && t.Contains(query.Trim(), StringComparison.OrdinalIgnoreCase))).Select(toPack).ToArray();

    public pack[] getOwnedPackages(string apiKey, int sessionId, string deviceId, string token)
    {
        lock (db) return user(sessionId, deviceId, token).owned.Select(id => toPack(db.packs.First(p => p.id == id))).ToArray();
    }

    public int getBalance(string apiKey, int sessionId, string deviceId, string token) { lock (db) return user(sessionId, deviceId, token).balance; }

    public string usePromotionCode(string apiKey, int sessionId, string deviceId, string token, string code)
    {
        lock (db)
        {
            var u = user(sessionId, deviceId, token);
            var promotion = db.promotionCodes.FirstOrDefault(p => p.code == code);
            if (promotion == null) return "کد هدیه معتبر نیست";
            if (u.usedCodes.Contains(code)) return "این کد هدیه قبلا استفاده شده است";
            u.usedCodes.Add(code);
            u.balance += promotion.amount;
            return "1";
        }
    }

    public string generatePayload(string apiKey, int sessionId, string deviceId, string token, int amount)
    {
        lock (db)
        {
            var payload = Guid.NewGuid().ToString("N");
            user(sessionId, deviceId, token).payloads[payload] = amount;
            return payload;
        }
    }

    // A store purchase token cannot be verified here, so no charge is ever made from one.
    public bool bazzarChargeWallet(string apiKey, int sessionId, string deviceId, string token, string purchaseToken, string payload)
    {
        lock (db) user(sessionId, deviceId, token);
        return false;
    }

    public comment[] getCommentsByPackId(string apiKey, int packId) =>
        db.comments.Where(c => c.pack == packId).Select(c => new comment { name = c.name, com = c.text, rate = c.rate }).ToArray();

    public string buyPackage(string apiKey, int sessionId, string deviceId, string token, int packId)
    {
        lock (db)
        {
            var u = user(sessionId, deviceId, token);
            var p = db.packs.FirstOrDefault(x => x.id == packId);
            if (p == null) return "بسته پیدا نشد";
            if (u.owned.Contains(packId)) return "این بسته را قبلا خریده اید";
            if (u.balance < p.price) return "اعتبار شما کافی نیست";
            u.balance -= p.price;
            u.owned.Add(packId);
            return "1";
        }
    }

    public byte[] downloadPackage(string apiKey, int sessionId, string deviceId, string token, int packId)
    {
        lock (db)
        {
            var u = user(sessionId, deviceId, token);
            var p = db.packs.FirstOrDefault(x => x.id == packId);
            if (p == null || (p.price > 0 && !u.owned.Contains(packId))) return null;
            if (!u.owned.Contains(packId)) u.owned.Add(packId);
            p.totalDownload++;
            return packFile(p);
        }
    }

    public byte[] getSamplePic(string apiKey, int packId, int index) =>
        db.packs.Any(p => p.id == packId && index >= 0 && index < p.sampleCount) ? Program.blankPng(480, 320) : null;

    static byte[] packFile(seedPack p)
    {
        var file = new sharedLib.Pack { name = p.title, description = p.description, autoId = p.id };
        int n = 0;
        foreach (var c in p.cards)
            file.Cards.Add(new sharedLib.Card { soal = c.q, javab = c.a, tags = c.tags, uniqId = p.id * 1000 + ++n, soalAx = c.picture ? Program.blankPng(200, 200) : null });
        using var ms = new MemoryStream();
        new BinaryFormatter().Serialize(ms, file);
        return ms.ToArray();
    }

    pack toPack(seedPack p)
    {
        var rates = db.comments.Where(c => c.pack == p.id).Select(c => (double)c.rate).DefaultIfEmpty(0);
        return new pack
        {
            id = p.id, Title = p.title, corpName = p.corp, Description = p.description, price = p.price, edition = p.edition,
            updateDate = p.updateDate, groupTitle = db.groups.FirstOrDefault(g => g.id == p.group)?.title, rate = Math.Round(rates.Average(), 1),
            totalDownload = p.totalDownload, size = packFile(p).Length, totalCards = p.cards.Count, sampleCount = p.sampleCount, hasPicture = p.hasPicture
        };
    }
}
