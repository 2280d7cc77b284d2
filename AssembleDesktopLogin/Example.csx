// The login library's calls as another program makes them; run with the README's csharp command.
using Assemble.Desktop.Login;
using Assemble.Desktop.Login.Controls;
using Assemble.Desktop.Login.Models;

Console.WriteLine("ValidateURI https, http: " + LoginParams.ValidateURI("https://assemble.example.com") + ", " + LoginParams.ValidateURI("http://assemble.example.com"));
Console.WriteLine("ValidateUserName e-mail, word: " + LoginParams.ValidateUserName("admin@example.com") + ", " + LoginParams.ValidateUserName("admin"));
var login = new LoginParams("https://assemble.example.com", "admin@example.com");
Console.WriteLine("IsSimilar ignoring case: " + login.IsSimilar(new LoginParams("HTTPS://Assemble.Example.com", "Admin@Example.com")));
var setting = new ProjectSetting(login, 1, "Riverside Tower", 2, "Steel by Level");
Console.WriteLine("ProjectSetting: " + setting + ", IsValid(true): " + setting.IsValid(true));
var protectedPassword = "pa55word!".Protect("one entropy");
Console.WriteLine("Unprotect: " + protectedPassword.Unprotect("one entropy"));
try
{
    protectedPassword.Unprotect("another entropy");
}
catch (AssembleLoginException ex)
{
    Console.WriteLine("Unprotect, other entropy: " + ex.Message);
}
LoginParamsCache.AddEntry(login);
LoginParamsCache.AddEntry(new LoginParams("https://other.example.com", "viewer@example.com"));
Console.WriteLine("Remembered, newest first: " + string.Join("; ", LoginParamsCache.GetLoginParams().Select(entry => entry.URI + " " + entry.UserName)));
