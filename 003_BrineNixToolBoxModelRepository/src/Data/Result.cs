namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>
    /// What every reply of the toolbox server carries: whether it succeeded, and its message
    /// (the error text, or the one value a reply hands back).
    /// </summary>
    public class Result
    {
        public bool status { get; set; }

        public string info { get; set; }
    }

    /// <summary>评论列表 (info: the number of comments)</summary>
    public class CommentsResult : Result { }

    /// <summary>工具个数 (info: the number)</summary>
    public class ToolNumResult : Result { }

    /// <summary>服务器最新上传的id (info: the id)</summary>
    public class UploadCheckResult : Result { }

    /// <summary>客户端token (info: the token)</summary>
    public class ClientTokenResult : Result { }

    /// <summary>工具的使用 (info: how often the tool was used)</summary>
    public class ToolCodeResult : Result { }
}
