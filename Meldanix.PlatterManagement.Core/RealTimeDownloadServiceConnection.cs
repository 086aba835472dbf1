using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Threading.Tasks;
using NtClient = Meldanix.PlatterManagement.NTService.Client;

[GeneratedCode("System.ServiceModel", "4.0.0.0")]
[ServiceContract(ConfigurationName = "RealTimeDownloadService", CallbackContract = typeof(RealTimeDownloadServiceCallback))]
public interface RealTimeDownloadService
{
    [OperationContract(IsOneWay = true, Action = "http://tempuri.org/RealTimeDownloadService/Download")]
    void Download(NtClient.DownloadRequest request);

    [OperationContract(IsOneWay = true, Action = "http://tempuri.org/RealTimeDownloadService/Download")]
    Task DownloadAsync(NtClient.DownloadRequest request);

    [OperationContract(Action = "http://tempuri.org/RealTimeDownloadService/GetStat", ReplyAction = "http://tempuri.org/RealTimeDownloadService/GetStatResponse")]
    NtClient.FileStatInfo GetStat(NtClient.DownloadRequest request);

    [OperationContract(Action = "http://tempuri.org/RealTimeDownloadService/GetStat", ReplyAction = "http://tempuri.org/RealTimeDownloadService/GetStatResponse")]
    Task<NtClient.FileStatInfo> GetStatAsync(NtClient.DownloadRequest request);

    [OperationContract(Action = "http://tempuri.org/RealTimeDownloadService/GetChecksum", ReplyAction = "http://tempuri.org/RealTimeDownloadService/GetChecksumResponse")]
    byte[] GetChecksum(NtClient.DownloadRequest request);

    [OperationContract(Action = "http://tempuri.org/RealTimeDownloadService/GetChecksum", ReplyAction = "http://tempuri.org/RealTimeDownloadService/GetChecksumResponse")]
    Task<byte[]> GetChecksumAsync(NtClient.DownloadRequest request);
}

[GeneratedCode("System.ServiceModel", "4.0.0.0")]
public interface RealTimeDownloadServiceCallback
{
    [OperationContract(IsOneWay = true, Action = "http://tempuri.org/RealTimeDownloadService/ReportDownloadProgress")]
    void ReportDownloadProgress(NtClient.DownloadProgress progress);
}
