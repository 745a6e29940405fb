// Plain stand-in for the render service's client (the 3ds Max render farm is not part of this code,
// see README.md, "Stand-ins"). Compiled into 001 (MaterialClient.csproj links it). It renders
// nothing: it takes no render task, knows no render info and has no rendered files.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MaterialClient.Common.Api
{
    public static class ServiceClient
    {
        public static Task<AddTaskRetInfo> AddQueue2DRenderTaskByMaxAsync(List<Guid> materialIdList)
        {
            return Task.FromResult(new AddTaskRetInfo { RetMaterialIdList = new List<Guid>() });
        }

        public static Task<RenderInfo> GetRenderInfoByMaterialIdAndCategoryIdAsync(Guid materialId, Guid categoryId)
        {
            return Task.FromResult<RenderInfo>(null);
        }

        public static Task<MaterialFileData> GetMainFileBymaterailIdAsync(Guid materialId)
        {
            return Task.FromResult<MaterialFileData>(null);
        }
    }
}
