// The application's site: DataHandler.ashx stores what is POSTed to it as uploads/NAME.
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

// The command-line arguments configure the host, including its URLs and content root.
WebApplication app = WebApplication.Create(args);
DataHandler.Map(app);
app.Run();

public static class DataHandler
{
    public static void Map(WebApplication app)
    {
        // filename binds from the query string, and minimal API binding answers 400 when it is
        // missing.
        app.MapPost("/DataHandler.ashx", async (HttpRequest request, string filename) =>
        {
            // CreateDirectory returns the existing folder when there is one, so every request can
            // call it.
            string folder = Directory.CreateDirectory(Path.Combine(app.Environment.ContentRootPath, "uploads")).FullName;
            // Path.GetFileName drops any directory part, so ../x.png is stored as uploads/x.png,
            // and File.Create replaces a file of the same name.
            using (FileStream file = File.Create(Path.Combine(folder, Path.GetFileName(filename))))
            {
                await request.Body.CopyToAsync(file);
            }
        });
    }
}
