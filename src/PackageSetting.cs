/// <summary>
/// 包配置: the settings asset of this build (Resources/Database/PackageSetting). The build is an
/// Android package, so it holds the main branch setting and the fork list, and nowFork picks the
/// fork; for the Sollaren branch it holds the filiation list, and nowFiliation picks the filiation.
/// An Android package has no iOS puppet, so that is the default.
/// </summary>
public class PackageSetting : EvroTixAndroidPackage
{
	public ForkIdentifier nowFork;
	public FiliationInfo[] FiliationInfoList;
	public FiliationIdentifier nowFiliation;
	public bool isSimplifyPackage;
	public bool isSimplifyUpdateVersion;

	public BranchSetting GetBranchSetting()
	{
		return MainBranchSetting;
	}

	/// <summary>
	/// Null when the fork list has no entry for nowFork.
	/// </summary>
	public ForkInfo GetForkInfo()
	{
		foreach (ForkInfo info in ForkInfoList)
		{
			if (info.type == nowFork)
			{
				return info;
			}
		}
		return null;
	}

	public PuppetInfo GetPuppetInfo()
	{
		return new PuppetInfo();
	}

	/// <summary>
	/// An empty FiliationInfo when the filiation list has no entry for nowFiliation.
	/// </summary>
	public FiliationInfo GetFiliationInfo()
	{
		foreach (FiliationInfo info in FiliationInfoList)
		{
			if (info.type == nowFiliation)
			{
				return info;
			}
		}
		return new FiliationInfo();
	}
}
