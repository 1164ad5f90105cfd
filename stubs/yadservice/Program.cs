// Stand-in for the app's backend: the SOAP service at /WebService.asmx and the two picture form posts.
using System.IO.Compression;
using System.Text.Json;
using System.Text.Json.Serialization;
using SoapCore;

namespace yadservice;

public static class Program
{
    public static void Main(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        if (builder.Configuration["urls"] == null) builder.WebHost.UseUrls("http://localhost:5080");
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        var seedPath = builder.Configuration["seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
        var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true, Converters = { new JsonStringEnumConverter() } };
        var db = JsonSerializer.Deserialize<seed>(File.ReadAllText(seedPath), options);
        builder.Services.AddSingleton(db);
        builder.Services.AddSoapCore();
        builder.Services.AddSingleton<IWebService, WebService>();
        var app = builder.Build();
        ((IApplicationBuilder)app).UseSoapEndpoint<IWebService>("/WebService.asmx", new SoapEncoderOptions(), SoapSerializer.XmlSerializer);
        app.MapPost("/service/getpackpic/", (HttpRequest r) =>
            db.packs.Any(p => p.id.ToString() == r.Form["pkgid"] && p.hasPicture) ? Results.Bytes(blankPng(96, 96), "image/png") : Results.NotFound());
        app.MapPost("/service/getbannerpic/", (HttpRequest r) =>
            db.baskets.Any(b => b.id.ToString() == r.Form["basketId"] && b.showAsBanner)
                ? Results.Bytes(r.Form["land"] == true.ToString() ? blankPng(2060, 400) : blankPng(1030, 200), "image/png") : Results.NotFound());
        app.Run();
    }

    /// <summary>A white PNG of the given size: the placeholder for every picture the server sends.</summary>
    public static byte[] blankPng(int width, int height)
    {
        var raw = new MemoryStream();
        using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            for (int y = 0; y < height; y++) { z.WriteByte(0); z.Write(Enumerable.Repeat((byte)255, width * 3).ToArray()); }
        var png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        chunk(png, "IHDR", [.. be(width), .. be(height), 8, 2, 0, 0, 0]);
        chunk(png, "IDAT", raw.ToArray());
        chunk(png, "IEND", []);
        return png.ToArray();
    }

    static byte[] be(int v) => [(byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v];

    static void chunk(Stream s, string type, byte[] data)
    {
        byte[] body = [.. type.Select(c => (byte)c), .. data];
        uint crc = 0xFFFFFFFF;
        foreach (var b in body) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (0 - (crc & 1))); }
        s.Write(be(data.Length)); s.Write(body); s.Write(be((int)~crc));
    }
}
