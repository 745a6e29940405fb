// Namespaces that the client's files import and that hold no type of their own yet.
namespace BrineNix.Common.WpfConverter { }
namespace BrineNix.Material.Common.Help { }
namespace MaterialClient.Common.Api.Models { }
namespace MaterialClient.Common.Providers { }
namespace MaterialClient.Common.TableSync { }
namespace MaterialClient.Common.UserControls { }
namespace MaterialClient.Common.Utility { }
namespace MaterialClient.Common.Utils { }
namespace MaterialClient.Config { }
namespace MaterialClient.FileUpload { }
namespace MaterialClient.Models.MessageBankSet { }
namespace MaterialClient.Models.ServiceGroup { }
namespace MaterialClient.Models.ViewModels { }
namespace MaterialClient.ModelsPM.Clinet { }
namespace Tools { }
