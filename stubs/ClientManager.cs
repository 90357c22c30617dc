// Stand-in for the translation service client (Core.ClientService.Client), which cannot be had
// here. It offers every LanguageType, and its "translation" is a copy of the source file named
// <name>.<target code><ext> in the target folder, with the progress, part count, cancel and
// missing-file behaviour the client relies on. There is no translation engine behind it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Core.ClientService.Model;
using Core.Model;

namespace Core.ClientService.Client
{
    public class ClientProxy
    {
        /// <summary>
        /// Every language the service offers, each as an item whose Value is its code.
        /// </summary>
        public Task<List<KeyValuePair<LanguageType, string>>> GetUserLanguageTypeList(object arg = null)
        {
            var list = Enum.GetValues(typeof(LanguageType)).Cast<LanguageType>()
                .Select(x => new KeyValuePair<LanguageType, string>(x, x.ToString())).ToList();
            return Task.FromResult(list);
        }
    }

    public static class ClientManager
    {
        public static ClientProxy Proxy { get; } = new ClientProxy();

        public static async Task<string> MergeTranslateFileAsync(TranslateParam param, Func<StepInfo<CS_MergeTranslateStep>, Task> cb, Func<int, Task> splitCount, Func<string, Task> splitFileTranslated, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            if (!File.Exists(param.SrcFullPath))
            {
                throw new FileNotFoundException("The source file does not exist.", param.SrcFullPath);
            }
            int parts = Math.Max(param.SplitPages ?? 1, 1);
            if (splitCount != null)
            {
                await splitCount(parts);
            }
            for (int i = 1; i <= parts; i++)
            {
                await Task.Delay(100, token);
                double percent = i * 100.0 / parts;
                if (cb != null)
                {
                    StepInfo part = new StepInfo<CS_MergeTranslateStep> { Name = CS_MergeTranslateStep.BeginTranslateSplit, Percent = percent };
                    part.Child = new StepInfo<CS_TranslateStep>
                    {
                        Name = CS_TranslateStep.Translating,
                        Percent = percent,
                        Child = new StepInfo<CS_TranslateStep> { Name = CS_TranslateStep.Translating, Percent = percent }
                    };
                    await cb(new StepInfo<CS_MergeTranslateStep> { Percent = percent, Child = (StepInfo<CS_MergeTranslateStep>)part });
                }
                if (splitFileTranslated != null)
                {
                    await splitFileTranslated(param.SrcFullPath + "#" + i);
                }
            }
            string target = Path.Combine(param.TgtDir, Path.GetFileNameWithoutExtension(param.SrcFullPath) + "." + param.TgtLanguageType + Path.GetExtension(param.SrcFullPath));
            File.Copy(param.SrcFullPath, target, true);
            return target;
        }
    }
}
