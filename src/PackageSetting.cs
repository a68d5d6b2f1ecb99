/// <summary>
/// 包配置: the settings asset of this build (Resources/Database/PackageSetting). The build is an
/// Android package, so it holds the main branch setting and the fork list, and nowFork picks the
/// fork. An Android package has no iOS puppet and no Sollaren filiation, so those are the defaults.
/// </summary>
public class PackageSetting : EvroTixAndroidPackage
{
	public ForkIdentifier nowFork;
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

	public FiliationInfo GetFiliationInfo()
	{
		return new FiliationInfo();
	}
}
