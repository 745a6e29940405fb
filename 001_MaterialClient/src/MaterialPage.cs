/*
 * Data holder for one page of material results: the total count, the page number and size, four
 * result lists and the time they were fetched. Each is exposed through a property with no logic of
 * its own.
 */
using MaterialClient;
using MaterialClient.Models;
using System;
using System.Collections.Generic;

public sealed class MaterialPage
{
    /// <summary>
    /// The counters start at zero and no setter checks its value, so zero or negative sizes are
    /// kept as given.
    /// </summary>
    private int totalCount = 0;
    private int pageNum = 0;
    private int pageSize = 0;
    /// <summary>
    /// The lists start null and are never created here, so readers must handle null as well as
    /// empty.
    /// </summary>
    private List<MemberMaterial> memberMaterials;
    private List<Material> materialDetails;
    private List<MaterialFile> materialFiles;
    private List<TagMaterial> materialTags;
    /// <summary>
    /// Holds DateTime.MinValue until a setter stamps it.
    /// </summary>
    private DateTime lastGetDataTime;

    public int TotalCount
    {
        get
        {
            return this.totalCount;
        }
        set
        {
            this.totalCount = value;
        }
    }

    public int PageNum
    {
        get
        {
            return this.pageNum;
        }
        set
        {
            this.pageNum = value;
        }
    }

    public int PageSize
    {
        get
        {
            return this.pageSize;
        }
        set
        {
            this.pageSize = value;
        }
    }

    public List<MemberMaterial> MemberMaterials
    {
        get
        {
            return this.memberMaterials;
        }
        set
        {
            this.memberMaterials = value;
        }
    }

    public List<Material> MaterialDetails
    {
        get
        {
            return this.materialDetails;
        }
        set
        {
            this.materialDetails = value;
        }
    }

    public List<MaterialFile> MaterialFiles
    {
        get
        {
            return this.materialFiles;
        }
        set
        {
            this.materialFiles = value;
        }
    }

    public List<TagMaterial> MaterialTags
    {
        get
        {
            return this.materialTags;
        }
        set
        {
            this.materialTags = value;
        }
    }

    public DateTime LastGetDataTime
    {
        get
        {
            return this.lastGetDataTime;
        }
        set
        {
            this.lastGetDataTime = value;
        }
    }
}
