/*
 * Contract for running a method by name with typed input and output.
 */
namespace CmnWebAPI
{
	public interface IMethodExecutor
	{
		TOutputParams ExecuteMethod<TInputParams, TOutputParams>(string methodName, TInputParams inputParams);
	}
}
