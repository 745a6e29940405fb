/*
 * Holds the plain data types of a material client: two server addresses, a comparer that matches
 * materials by MaterialId, a large record describing one material and its upload package, a
 * per-file record, small update bodies and a sign-in request. Properties only store what callers
 * assign and check nothing. Every string, list, Guid and number stays at its language default
 * until set. The only exceptions are that MaterialDetail starts with IsPersonalClient set to true,
 * and that LoginRequest's external-login flag can be changed only through its setter method.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Keeps two addresses as raw strings; neither setter checks format or null, so a new instance
/// returns null for both until a caller assigns them.
/// </summary>
public sealed class FileServiceConfig
{
    private string _fileServerUrl;
    private string _fileApiUrl;
    public FileServiceConfig() {
    }
    public string FileServerUrl {
        get {
            return _fileServerUrl;
        }
        set {
            _fileServerUrl = value;
        }
    }
    public string FileApiUrl {
        get {
            return _fileApiUrl;
        }
        set {
            _fileApiUrl = value;
        }
    }
}

/// <summary>
/// Gives materials an identity rule for APIs that accept an IEqualityComparer, such as Distinct or
/// a HashSet.
/// </summary>
public sealed class MaterialIdComparer : IEqualityComparer<MaterialClient.Models.Material>
{
    public MaterialIdComparer() {
    }
    /// <summary>
    /// The same reference, including two nulls, is equal at the first check, and a single null is
    /// unequal. Otherwise, two distinct objects match only on MaterialId, so two separately loaded
    /// copies with the same id compare true even if their names or prices differ.
    /// </summary>
    public bool Equals(MaterialClient.Models.Material first, MaterialClient.Models.Material second) {
        if (object.ReferenceEquals(first, second)) {
            return true;
        }
        if (object.ReferenceEquals(first, null) || object.ReferenceEquals(second, null)) {
            return false;
        }
        return first.MaterialId == second.MaterialId;
    }
    /// <summary>
    /// The hash is taken from the material's ToString text rather than from MaterialId, so what
    /// Material.ToString returns decides where an item lands in a hashed collection.
    /// </summary>
    public int GetHashCode(MaterialClient.Models.Material material) {
        return material.ToString().GetHashCode();
    }
}

/// <summary>
/// Holds one material's data in two groups: backing-field properties and auto-properties. Nothing
/// links the groups, so related values such as HasLight and Lights, HasCamera and WithCamera, or
/// IsNeedWaterMark and WithWaterMark are stored independently and can disagree.
/// </summary>
public sealed class MaterialDetail
{
    private Guid _materialId;
    private Guid _categoryId;
    private string _categoryName;
    /// <summary>
    /// Nullable, unlike _categoryId, so a material can have no value here; setting it to null does
    /// not clear _smallCategoryName, which is kept separately.
    /// </summary>
    private Guid? _smallCategoryId;
    private string _smallCategoryName;
    private string _materialName;
    /// <summary>
    /// A decimal keeps an amount such as 9.99 exact; _priceType is a separate value that the class
    /// never checks against this number.
    /// </summary>
    private decimal _price;
    private MaterialClient.Models.PriceCycleType _priceType;
    private string _authorship;
    private MaterialClient.Models.CopyrightType _copyright;
    private bool _isNeedWaterMark;
    private string _software;
    private string _softwareVersion;
    private string _render;
    private string _renderVersion;
    private string _style;
    private string _geometry;
    private int _polygons;
    /// <summary>
    /// The dimensions are strings, so no number parsing or unit conversion happens here; Unit
    /// further down is another independent string.
    /// </summary>
    private string _width;
    private string _length;
    private string _height;
    private bool _hasLight;
    private bool _hasCamera;
    private int _vertices;
    private bool _hasTextures;
    private bool _hasMaterials;
    private bool _hasRigged;
    private bool _hasAnimated;
    private string _gamma;
    private string _materialType;
    private string _diffuse;
    private string _reflection;
    private string _reflectionSubdivs;
    private string _refraction;
    private string _refractionSubdivs;
    private string _remark;
    /// <summary>
    /// The tag lists start as null, not empty, so a caller adding a first tag must create the list
    /// before calling Add.
    /// </summary>
    private List<string> _tag;
    private List<string> _toneTag;
    /// <summary>
    /// The getter returns the same instance the setter stored, so edits made through Files change
    /// this object's list; as an IList it may also be a fixed-size array.
    /// </summary>
    private IList<MaterialFileModel> _files;
    private bool _isPersonalClient;
    /// <summary>
    /// Only IsPersonalClient gets a non-default start value; for example, MaterialId begins as
    /// Guid.Empty and Price as 0.
    /// </summary>
    public MaterialDetail() {
        IsPersonalClient = true;
    }
    public Guid MaterialId {
        get {
            return _materialId;
        }
        set {
            _materialId = value;
        }
    }
    public Guid CategoryId {
        get {
            return _categoryId;
        }
        set {
            _categoryId = value;
        }
    }
    public string CategoryName {
        get {
            return _categoryName;
        }
        set {
            _categoryName = value;
        }
    }
    public Guid? SmallCategoryId {
        get {
            return _smallCategoryId;
        }
        set {
            _smallCategoryId = value;
        }
    }
    public string SmallCategoryName {
        get {
            return _smallCategoryName;
        }
        set {
            _smallCategoryName = value;
        }
    }
    public string MaterialName {
        get {
            return _materialName;
        }
        set {
            _materialName = value;
        }
    }
    public decimal Price {
        get {
            return _price;
        }
        set {
            _price = value;
        }
    }
    public MaterialClient.Models.PriceCycleType PriceType {
        get {
            return _priceType;
        }
        set {
            _priceType = value;
        }
    }
    public string Authorship {
        get {
            return _authorship;
        }
        set {
            _authorship = value;
        }
    }
    public MaterialClient.Models.CopyrightType Copyright {
        get {
            return _copyright;
        }
        set {
            _copyright = value;
        }
    }
    public bool IsNeedWaterMark {
        get {
            return _isNeedWaterMark;
        }
        set {
            _isNeedWaterMark = value;
        }
    }
    public string Software {
        get {
            return _software;
        }
        set {
            _software = value;
        }
    }
    public string SoftwareVersion {
        get {
            return _softwareVersion;
        }
        set {
            _softwareVersion = value;
        }
    }
    public string Render {
        get {
            return _render;
        }
        set {
            _render = value;
        }
    }
    public string RenderVersion {
        get {
            return _renderVersion;
        }
        set {
            _renderVersion = value;
        }
    }
    public string Style {
        get {
            return _style;
        }
        set {
            _style = value;
        }
    }
    public string Geometry {
        get {
            return _geometry;
        }
        set {
            _geometry = value;
        }
    }
    public int Polygons {
        get {
            return _polygons;
        }
        set {
            _polygons = value;
        }
    }
    public string Width {
        get {
            return _width;
        }
        set {
            _width = value;
        }
    }
    public string Length {
        get {
            return _length;
        }
        set {
            _length = value;
        }
    }
    public string Height {
        get {
            return _height;
        }
        set {
            _height = value;
        }
    }
    public bool HasLight {
        get {
            return _hasLight;
        }
        set {
            _hasLight = value;
        }
    }
    public bool HasCamera {
        get {
            return _hasCamera;
        }
        set {
            _hasCamera = value;
        }
    }
    public int Vertices {
        get {
            return _vertices;
        }
        set {
            _vertices = value;
        }
    }
    public bool HasTextures {
        get {
            return _hasTextures;
        }
        set {
            _hasTextures = value;
        }
    }
    public bool HasMaterials {
        get {
            return _hasMaterials;
        }
        set {
            _hasMaterials = value;
        }
    }
    public bool HasRigged {
        get {
            return _hasRigged;
        }
        set {
            _hasRigged = value;
        }
    }
    public bool HasAnimated {
        get {
            return _hasAnimated;
        }
        set {
            _hasAnimated = value;
        }
    }
    public string Gamma {
        get {
            return _gamma;
        }
        set {
            _gamma = value;
        }
    }
    public string MaterialType {
        get {
            return _materialType;
        }
        set {
            _materialType = value;
        }
    }
    public string Diffuse {
        get {
            return _diffuse;
        }
        set {
            _diffuse = value;
        }
    }
    public string Reflection {
        get {
            return _reflection;
        }
        set {
            _reflection = value;
        }
    }
    public string ReflectionSubdivs {
        get {
            return _reflectionSubdivs;
        }
        set {
            _reflectionSubdivs = value;
        }
    }
    public string Refraction {
        get {
            return _refraction;
        }
        set {
            _refraction = value;
        }
    }
    public string RefractionSubdivs {
        get {
            return _refractionSubdivs;
        }
        set {
            _refractionSubdivs = value;
        }
    }
    public string Remark {
        get {
            return _remark;
        }
        set {
            _remark = value;
        }
    }
    public List<string> Tag {
        get {
            return _tag;
        }
        set {
            _tag = value;
        }
    }
    public List<string> ToneTag {
        get {
            return _toneTag;
        }
        set {
            _toneTag = value;
        }
    }
    public IList<MaterialFileModel> Files {
        get {
            return _files;
        }
        set {
            _files = value;
        }
    }
    public bool IsPersonalClient {
        get {
            return _isPersonalClient;
        }
        set {
            _isPersonalClient = value;
        }
    }

    // The upload wizard's package (AddMaterialViewModel.NewUploadPackage): the files, the cover
    // images (the first is the main one) and the model's render settings.
    public List<string> FileList { get; set; }
    public List<string> CoverImageList { get; set; }
    /// <summary>
    /// Nothing keeps this index within CoverImageList; with an empty or null list, its default of 0
    /// still refers to no image.
    /// </summary>
    public int MainImageIndex { get; set; }
    public string Authorization { get; set; }
    public Guid AutherUserId { get; set; }
    public string Envir { get; set; }
    public int Faces { get; set; }
    public string Format { get; set; }
    public int GIMMode { get; set; }
    public int Lights { get; set; }
    public int Maps { get; set; }
    /// <summary>
    /// These are ints, not bools, so they can hold values other than 0 and 1, and setting them does
    /// not update HasAnimated, HasCamera or IsNeedWaterMark.
    /// </summary>
    public int WithBoneAnimation { get; set; }
    public int WithCamera { get; set; }
    public int Support { get; set; }
    public int WithWaterMark { get; set; }
    public string Keywords { get; set; }
    public string MaterialMainColor { get; set; }
    public int Period { get; set; }
    public int RenderDistribution { get; set; }
    public int SourceFileType { get; set; }
    public int SourceMaterialSource { get; set; }
    public int Status { get; set; }
    public string Unit { get; set; }
}

/// <summary>
/// One file of an upload (MaterialDetail.Files), as MaterialFileUploadRequestViewModel.ToModel
/// fills it.
/// </summary>
public class MaterialFileModel
{
    /// <summary>
    /// Defaults to Guid.Empty, so a new file record carries no id until one is assigned.
    /// </summary>
    public Guid MaterialFileId { get; set; }
    public string FileName { get; set; }
    public string FileExt { get; set; }
    /// <summary>
    /// A long can hold sizes above 2,147,483,647 bytes, the largest value an int allows.
    /// </summary>
    public long FileSize { get; set; }
    public int FileWidth { get; set; }
    public int FileHeight { get; set; }
    public MaterialClient.Models.MaterialFileType FileType { get; set; }
    public string HashKey { get; set; }
    /// <summary>
    /// The class does not ensure that only one file in a list has this flag set, and SortNo is
    /// likewise set by the caller, with a default of 0.
    /// </summary>
    public bool IsDefaultCover { get; set; }
    public string ServerFilePath { get; set; }
    public string ServerFileName { get; set; }
    public int SortNo { get; set; }
}

/// <summary>
/// The edited name and price of a material, sent by MaterialIO.UpdateMaterialInfo.
/// </summary>
public sealed class InfoUpdateRequest
{
    /// <summary>
    /// The three values are independent and default to null, 0 and the enum's zero value, so a
    /// caller that only renames must still fill Price and PriceType.
    /// </summary>
    public string MaterialName { get; set; }
    public decimal Price { get; set; }
    public MaterialClient.Models.PriceCycleType PriceType { get; set; }
}

/// <summary>
/// A material's new cover, sent by MaterialIO.UpdateMaterialCover.
/// </summary>
public sealed class CoverFile
{
    /// <summary>
    /// Names the material whose covers Files replaces; if left unset, it is Guid.Empty.
    /// </summary>
    public Guid MaterialId { get; set; }

    /// <summary>The covers in their new order; the ones left out are dropped.</summary>
    public IList<MaterialFileModel> Files { get; set; }
}

/// <summary>
/// Usage report of the client, sent by LogError.UploadUsed.
/// </summary>
public sealed class UsedUploadRequest
{
}

/// <summary>
/// The sign-in request of the session (AppSession.GetCurrentSession): empty at start, or the JSON
/// that the login program hands over as the start argument.
/// </summary>
public sealed class LoginRequest
{
    /// <summary>
    /// UserName and Password stay null and AutoLoginByExternal stays false until they are filled
    /// in.
    /// </summary>
    public LoginRequest()
    {
    }

    public string UserName { get; set; }

    public string Password { get; set; }

    /// <summary>True once the sign-in has come from the login program (AppLauncher).</summary>
    public bool AutoLoginByExternal { get; private set; }

    /// <summary>
    /// This is the public way to change AutoLoginByExternal, whose setter is private; it assigns
    /// the value directly, so it can also turn the flag back off.
    /// </summary>
    public void SetAutoLoginByExternal(bool value)
    {
        AutoLoginByExternal = value;
    }
}
