/*
 * Lists the subfolder layouts for storing downloads, valued zero to three.
 */
namespace SolriNix.Flowwer.ConsoleApp.Options
{
    public enum DownloadStoreMode
    {
        NoSubfolder = 0,
        CompanyNameSubfolder = 1,
        CompanyIdSubfolder = 2,
        CompanyAndFlowwWithNameAndIdSubfolder = 3
    }
}
