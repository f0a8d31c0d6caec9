namespace NHFrogGeneratorWizard.Modules
{
	/// <summary>
	/// 描述步骤运行情况和结果的事件处理程序
	/// </summary>
	public delegate void StepHandler(object sender, StepEventArgs args);

	/// <summary>
	/// 步骤运行情况和结果的事件参数
	/// </summary>
	public class StepEventArgs : System.EventArgs
	{
	}
}
