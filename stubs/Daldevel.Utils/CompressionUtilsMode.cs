// Stand-in for the Daldevel.Utils library: the compression formats.
namespace Daldevel.Utils
{
    public enum CompressionUtilsMode
    {
        GZip
    }
}
