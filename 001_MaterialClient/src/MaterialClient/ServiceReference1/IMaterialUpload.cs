namespace MaterialClient.ServiceReference1 {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceReference1.IMaterialUpload")]
    public interface IMaterialUpload {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMaterialUpload/UplodaFile", ReplyAction="http://tempuri.org/IMaterialUpload/UplodaFileResponse")]
        MaterialClient.ServiceReference1.MaterialFileUploadResponse UplodaFile(MaterialClient.ServiceReference1.MaterialFileUploadRequest file);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMaterialUpload/UplodaFile", ReplyAction="http://tempuri.org/IMaterialUpload/UplodaFileResponse")]
        System.Threading.Tasks.Task<MaterialClient.ServiceReference1.MaterialFileUploadResponse> UplodaFileAsync(MaterialClient.ServiceReference1.MaterialFileUploadRequest file);
    }
    
    public class MaterialFileUploadRequest {
    }
    
    public class MaterialFileUploadResponse {
    }
    
    public partial class MaterialUploadClient : System.ServiceModel.ClientBase<MaterialClient.ServiceReference1.IMaterialUpload>, MaterialClient.ServiceReference1.IMaterialUpload {
        
        public MaterialUploadClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public MaterialClient.ServiceReference1.MaterialFileUploadResponse UplodaFile(MaterialClient.ServiceReference1.MaterialFileUploadRequest file) {
            return base.Channel.UplodaFile(file);
        }
        
        public System.Threading.Tasks.Task<MaterialClient.ServiceReference1.MaterialFileUploadResponse> UplodaFileAsync(MaterialClient.ServiceReference1.MaterialFileUploadRequest file) {
            return base.Channel.UplodaFileAsync(file);
        }
    }
}
