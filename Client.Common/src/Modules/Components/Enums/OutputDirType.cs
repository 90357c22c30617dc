/*
 * The two places output can go: the source folder or a chosen one.
 */
namespace Client.Modules.Components.Enums
{
    public enum OutputDirType
    {
        SourceDir,
        CustomDir
    }
}
