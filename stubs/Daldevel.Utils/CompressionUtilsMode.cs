// Stand-in for the Daldevel.Utils library.
namespace Daldevel.Utils
{
    public enum CompressionUtilsMode
    {
        GZip
    }
}
