// Stand-in for ASP.NET MVC 5's AllowHtmlAttribute (System.Web.Mvc targets .NET Framework and does
// not restore here): a plain marker on properties whose bound value may hold HTML.
namespace System.Web.Mvc
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class AllowHtmlAttribute : Attribute
    {
    }
}
