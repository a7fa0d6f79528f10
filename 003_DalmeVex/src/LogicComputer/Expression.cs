/*
 * Turns a boolean C# expression into a method compiled at run time and calls it through
 * reflection. The constructor wraps the text in a generated class named from the tag and compiles
 * it in memory. Compute then runs that method and records the result in TagName.hsTagName.
 */
using System;
using System.CodeDom.Compiler;
using System.Reflection;
using Microsoft.CSharp;

namespace LogicComputer
{
	public class Expression
	{
		public Expression(string expression, string tagName)
		{
			// Text that contains no return is treated as a bare expression and turned into a
			// return statement.
			if (expression.IndexOf("return") < 0)
			{
				expression = "return " + expression + ";";
			}
			string strClassName = "A" + tagName;
			string strMethodName = "Compute";
			CompilerParameters options = new CompilerParameters();
			// Referencing the executing assembly lets the generated code use LogicComputer types
			// such as TagName.
			options.ReferencedAssemblies.Add(Assembly.GetExecutingAssembly().Location);
			options.GenerateInMemory = true;
			options.ReferencedAssemblies.Add("System.dll");
			options.ReferencedAssemblies.Add(Assembly.GetExecutingAssembly().Location);
			string str = string.Format("using System;\nusing System.IO;\nusing System.Collections;\nnamespace LogicComputer\n{{\n    public class {0}\n    {{\n        public bool {1}(string tagName)\n        {{\n            {2}\n        }}\n    }}\n}}", new object[]
			{
				strClassName,
				strMethodName,
				expression
			});
			CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(options, new string[]
			{
				str
			});
			if (results.Errors.Count > 0)
			{
				// All compiler messages are joined into one exception, so a bad expression fails
				// during construction, not later in Compute.
				string error = "\r\ncompile error：" + expression + "\n";
				foreach (object obj in results.Errors)
				{
					CompilerError ce = (CompilerError)obj;
					error = error + ce.ToString() + "\r\n";
				}
				throw new Exception(error);
			}
			this.Instance = results.CompiledAssembly.CreateInstance("LogicComputer." + strClassName);
			this.MethodInfoInstance = this.Instance.GetType().GetMethod(strMethodName);
		}

		public bool Compute(string tagName)
		{
			bool result = (bool)this.MethodInfoInstance.Invoke(this.Instance, new object[]
			{
				tagName
			});
			TagName.hsTagName[tagName] = result;
			return result;
		}

		private object Instance;

		private MethodInfo MethodInfoInstance;
	}
}
