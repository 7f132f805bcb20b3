using System.CodeDom.Compiler;

namespace RepoFileClient.WebReference
{
    [GeneratedCode("System.Web.Services", "4.0.30319.1")]
    public delegate void SaveXmlWithSignCompletedEventHandler(object sender, SaveXmlWithSignCompletedEventArgs e);
}
