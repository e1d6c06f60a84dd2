/*
 * Contract for extracting a zip for a language, returning text, mp3 and svg paths through ref
 * parameters beside a bool.
 */
namespace Common
{
    public interface IZipper
    {
        bool ExtractFilesFromZip(IFile file, Enums.Language lng, string zipPath, ref string txtFilePath, ref string mp3FilePath, ref string svgFilePath);
    }
}
