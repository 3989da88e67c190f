namespace Lorvedex.VirtualPrinter
{
    /// <summary>
    /// The printer's processor: it takes a print job that arrived in the Temp folder.
    /// </summary>
    public interface IProcessor
    {
        ProcessResult Process(string key, string psFilename);
    }

    public class ProcessResult
    {
    }
}
