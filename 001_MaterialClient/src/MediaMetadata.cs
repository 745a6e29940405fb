/// <summary>
/// Stores descriptive values for a media or 3D asset, each in a private field behind a property
/// with no checks, conversion or change notification. Polygons and Vertices are ints, and the six
/// Has properties are bools. Every other value, including sizes, dimensions, durations, rates and
/// resolutions, is a free-form string, so no units or formats are enforced. A new instance starts
/// with null strings, zero counts and false flags, and callers must fill in whatever they need.
/// </summary>
public sealed class MediaMetadata
{
	private string software;

	private string softwareVersion;

	private string render;

	private string renderVersion;

	private string geometry;

	private int polygons;

	private string width;

	private string length;

	private string height;

	private bool hasLight;

	private bool hasCamera;

	private int vertices;

	private bool hasTextures;

	private bool hasMaterials;

	private bool hasRigged;

	private bool hasAnimated;

	private string gamma;

	private string materialType;

	private string diffuse;

	private string reflection;

	private string reflectionSubdivs;

	private string refraction;

	private string refractionSubdivs;

	private string remark;

	private string resolution;

	private string smallResolution;

	private string duration;

	private string format;

	private string title;

	private string bitRates;

	private string genre;

	private string size;

	private string frameWidth;

	private string frameHeight;

	private string overallBitRate;

	private string frameRate;

	public string Software
	{
		get
		{
			return software;
		}
		set
		{
			software = value;
		}
	}

	public string SoftwareVersion
	{
		get
		{
			return softwareVersion;
		}
		set
		{
			softwareVersion = value;
		}
	}

	public string Render
	{
		get
		{
			return render;
		}
		set
		{
			render = value;
		}
	}

	public string RenderVersion
	{
		get
		{
			return renderVersion;
		}
		set
		{
			renderVersion = value;
		}
	}

	public string Geometry
	{
		get
		{
			return geometry;
		}
		set
		{
			geometry = value;
		}
	}

	public int Polygons
	{
		get
		{
			return polygons;
		}
		set
		{
			polygons = value;
		}
	}

	public string Width
	{
		get
		{
			return width;
		}
		set
		{
			width = value;
		}
	}

	public string Length
	{
		get
		{
			return length;
		}
		set
		{
			length = value;
		}
	}

	public string Height
	{
		get
		{
			return height;
		}
		set
		{
			height = value;
		}
	}

	public bool HasLight
	{
		get
		{
			return hasLight;
		}
		set
		{
			hasLight = value;
		}
	}

	public bool HasCamera
	{
		get
		{
			return hasCamera;
		}
		set
		{
			hasCamera = value;
		}
	}

	public int Vertices
	{
		get
		{
			return vertices;
		}
		set
		{
			vertices = value;
		}
	}

	public bool HasTextures
	{
		get
		{
			return hasTextures;
		}
		set
		{
			hasTextures = value;
		}
	}

	public bool HasMaterials
	{
		get
		{
			return hasMaterials;
		}
		set
		{
			hasMaterials = value;
		}
	}

	public bool HasRigged
	{
		get
		{
			return hasRigged;
		}
		set
		{
			hasRigged = value;
		}
	}

	public bool HasAnimated
	{
		get
		{
			return hasAnimated;
		}
		set
		{
			hasAnimated = value;
		}
	}

	public string Gamma
	{
		get
		{
			return gamma;
		}
		set
		{
			gamma = value;
		}
	}

	public string MaterialType
	{
		get
		{
			return materialType;
		}
		set
		{
			materialType = value;
		}
	}

	public string Diffuse
	{
		get
		{
			return diffuse;
		}
		set
		{
			diffuse = value;
		}
	}

	public string Reflection
	{
		get
		{
			return reflection;
		}
		set
		{
			reflection = value;
		}
	}

	public string ReflectionSubdivs
	{
		get
		{
			return reflectionSubdivs;
		}
		set
		{
			reflectionSubdivs = value;
		}
	}

	public string Refraction
	{
		get
		{
			return refraction;
		}
		set
		{
			refraction = value;
		}
	}

	public string RefractionSubdivs
	{
		get
		{
			return refractionSubdivs;
		}
		set
		{
			refractionSubdivs = value;
		}
	}

	public string Remark
	{
		get
		{
			return remark;
		}
		set
		{
			remark = value;
		}
	}

	public string Resolution
	{
		get
		{
			return resolution;
		}
		set
		{
			resolution = value;
		}
	}

	public string SmallResolution
	{
		get
		{
			return smallResolution;
		}
		set
		{
			smallResolution = value;
		}
	}

	public string Duration
	{
		get
		{
			return duration;
		}
		set
		{
			duration = value;
		}
	}

	public string Format
	{
		get
		{
			return format;
		}
		set
		{
			format = value;
		}
	}

	public string Title
	{
		get
		{
			return title;
		}
		set
		{
			title = value;
		}
	}

	public string BitRates
	{
		get
		{
			return bitRates;
		}
		set
		{
			bitRates = value;
		}
	}

	public string Genre
	{
		get
		{
			return genre;
		}
		set
		{
			genre = value;
		}
	}

	public string Size
	{
		get
		{
			return size;
		}
		set
		{
			size = value;
		}
	}

	public string FrameWidth
	{
		get
		{
			return frameWidth;
		}
		set
		{
			frameWidth = value;
		}
	}

	public string FrameHeight
	{
		get
		{
			return frameHeight;
		}
		set
		{
			frameHeight = value;
		}
	}

	public string OverallBitRate
	{
		get
		{
			return overallBitRate;
		}
		set
		{
			overallBitRate = value;
		}
	}

	public string FrameRate
	{
		get
		{
			return frameRate;
		}
		set
		{
			frameRate = value;
		}
	}

	public MediaMetadata()
	{
	}
}
