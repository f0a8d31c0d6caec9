namespace NHFrogGeneratorWizard.Modules
{
	/// <summary>
	/// 描述步骤运行情况和结果的事件处理程序
	/// </summary>
	public delegate void StepHandler(object sender, StepEventArgs args);
}
