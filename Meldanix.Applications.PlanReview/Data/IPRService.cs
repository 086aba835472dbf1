using System;
using System.ServiceModel;

[System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
[ServiceContract(ConfigurationName = "IPRService")]
public interface IPRService
{
	[OperationContract(Action = "http://tempuri.org/IPRService/GetProjectInformation", ReplyAction = "http://tempuri.org/IPRService/GetProjectInformationResponse")]
	PRExternalService.ProjectResult GetProjectInformation(string userName, string projectName);

}
