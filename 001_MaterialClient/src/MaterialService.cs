/*
 * Thin static wrappers that forward each operation to the shared RemoteInvoker, passing a resource
 * stream, a fixed string key and the arguments packed into an object array. Methods with ref
 * parameters copy the matching array slots back in a finally block, so the caller sees whatever
 * Invoke left there even when it throws. Results are cast to ClientOptions, except
 * EncodeParameter, which returns a string; NormalizeAddress is the only method that does not call
 * the invoker.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MaterialClient.Models;
using MaterialClient.Net;

public sealed class MaterialService
{
	/// <summary>
	/// Any address containing "oss-cn-" maps to one fixed endpoint, e.g.
	/// "oss-cn-beijing.aliyuncs.com" becomes "oss-cn-hangzhou.aliyuncs.com"; every other address is
	/// returned unchanged. The address must not be null.
	/// </summary>
	public static string NormalizeAddress(string address)
	{
		if (address.Contains("oss-cn-"))
		{
			return "oss-cn-hangzhou.aliyuncs.com";
		}
		return address;
	}

	public static ClientOptions Login(string userName, string password, ref UserInfo user)
	{
		// The user object travels in slot 2 and is read back from that slot after the call.
		object[] args = new object[3] { userName, password, user };
		// The invoker and stream are obtained before the try, so if either throws, the finally is
		// skipped and user keeps its original value.
		RemoteInvoker invoker = ResourceProvider.GetSharedStore();
		Stream stream = ResourceProvider.GetResourceStream();
		try
		{
			return (ClientOptions)invoker.Invoke(stream, "\"q@]5YHG\"/", args);
		}
		finally
		{
			// Runs whether Invoke returns or throws; if Invoke leaves slot 2 unchanged, the caller
			// keeps the object it passed in.
			user = (UserInfo)args[2];
		}
	}

	/// <summary>
	/// With no ref parameters, nothing is copied back, so any change Invoke makes to the args array
	/// is lost.
	/// </summary>
	public static ClientOptions UploadMaterial(MaterialDetail detail)
	{
		object[] args = new object[1] { detail };
		return (ClientOptions)ResourceProvider.GetSharedStore().Invoke(ResourceProvider.GetResourceStream(), "c5Ng`YHG\"/", args);
	}

	public static ClientOptions UploadMaterialSuccess(Guid materialId, List<Guid> materialFileIds, Material material)
	{
		object[] args = new object[3] { materialId, materialFileIds, material };
		return (ClientOptions)ResourceProvider.GetSharedStore().Invoke(ResourceProvider.GetResourceStream(), "j_q9\"YHG\"/", args);
	}

	public static ClientOptions SendDeleteMaterial(Material material, MemberMaterialFrom from)
	{
		object[] args = new object[2] { material, from };
		return (ClientOptions)ResourceProvider.GetSharedStore().Invoke(ResourceProvider.GetResourceStream(), "flO9oYHG\"/", args);
	}

	public static ClientOptions ReportViolation(Guid materialId, string materialName, string email, ViolationType violationType, string remark)
	{
		object[] args = new object[5] { materialId, materialName, email, violationType, remark };
		return (ClientOptions)ResourceProvider.GetSharedStore().Invoke(ResourceProvider.GetResourceStream(), "DFCV*YHG\"/", args);
	}

	public static ClientOptions UpdateMaterialInfo(InfoUpdateRequest request)
	{
		object[] args = new object[1] { request };
		return (ClientOptions)ResourceProvider.GetSharedStore().Invoke(ResourceProvider.GetResourceStream(), "&Q>g1YHG\"/", args);
	}

	public static ClientOptions UpdateMaterialCover(CoverFile file)
	{
		object[] args = new object[1] { file };
		return (ClientOptions)ResourceProvider.GetSharedStore().Invoke(ResourceProvider.GetResourceStream(), "7['pPYHG\"/", args);
	}

	public static ClientOptions GetMaterialsByIds(List<Guid> materialIds, ref List<MemberMaterial> memberMaterials, ref List<Material> materials, ref List<MaterialFile> materialFiles, ref List<TagMaterial> tagMaterials)
	{
		// Slot 0 (materialIds) is input only; slots 1 to 4 must stay in the same order as the four
		// ref lists copied back below.
		object[] args = new object[5] { materialIds, memberMaterials, materials, materialFiles, tagMaterials };
		RemoteInvoker invoker = ResourceProvider.GetSharedStore();
		Stream stream = ResourceProvider.GetResourceStream();
		try
		{
			return (ClientOptions)invoker.Invoke(stream, "]AfojYHG\"/", args);
		}
		finally
		{
			memberMaterials = (List<MemberMaterial>)args[1];
			materials = (List<Material>)args[2];
			materialFiles = (List<MaterialFile>)args[3];
			tagMaterials = (List<TagMaterial>)args[4];
		}
	}

	/// <summary>
	/// The list passed in is sent as the only argument and is replaced by whatever the call leaves
	/// in args[0]. LoadTags and LoadConfig do the same.
	/// </summary>
	public static ClientOptions LoadCategories(ref List<MaterialCategory> categories)
	{
		object[] args = new object[1] { categories };
		RemoteInvoker invoker = ResourceProvider.GetSharedStore();
		Stream stream = ResourceProvider.GetResourceStream();
		try
		{
			return (ClientOptions)invoker.Invoke(stream, "/H;fMYHG\"/", args);
		}
		finally
		{
			categories = (List<MaterialCategory>)args[0];
		}
	}

	public static ClientOptions LoadTags(ref List<TagInfo> tags)
	{
		object[] args = new object[1] { tags };
		RemoteInvoker invoker = ResourceProvider.GetSharedStore();
		Stream stream = ResourceProvider.GetResourceStream();
		try
		{
			return (ClientOptions)invoker.Invoke(stream, "b4Vj7YHG\"/", args);
		}
		finally
		{
			tags = (List<TagInfo>)args[0];
		}
	}

	public static ClientOptions QueryMaterialHistory(ref DateTime since, ref List<MemberMaterial> memberMaterials, ref List<Material> materials, ref List<MaterialFile> materialFiles, ref List<TagMaterial> tagMaterials, MemberMaterialFrom from)
	{
		// since is boxed into slot 0, so a new value reaches the caller only through the unboxing
		// at the end; from in slot 5 is input only.
		object[] args = new object[6] { since, memberMaterials, materials, materialFiles, tagMaterials, from };
		RemoteInvoker invoker = ResourceProvider.GetSharedStore();
		Stream stream = ResourceProvider.GetResourceStream();
		try
		{
			return (ClientOptions)invoker.Invoke(stream, "'u?uMYHG\"/", args);
		}
		finally
		{
			since = (DateTime)args[0];
			memberMaterials = (List<MemberMaterial>)args[1];
			materials = (List<Material>)args[2];
			materialFiles = (List<MaterialFile>)args[3];
			tagMaterials = (List<TagMaterial>)args[4];
		}
	}

	public static ClientOptions LoadConfig(ref FileServiceConfig config)
	{
		object[] args = new object[1] { config };
		RemoteInvoker invoker = ResourceProvider.GetSharedStore();
		Stream stream = ResourceProvider.GetResourceStream();
		try
		{
			return (ClientOptions)invoker.Invoke(stream, "`8.MnYHG\"/", args);
		}
		finally
		{
			config = (FileServiceConfig)args[0];
		}
	}

	/// <summary>
	/// The only wrapper whose result is cast to string rather than ClientOptions; value is not
	/// passed by ref, so nothing is copied back.
	/// </summary>
	public static string EncodeParameter(string value)
	{
		object[] args = new object[1] { value };
		return (string)ResourceProvider.GetSharedStore().Invoke(ResourceProvider.GetResourceStream(), ">V3(VYHG\"/", args);
	}
}
