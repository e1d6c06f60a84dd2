/*
 * An empty view model whose only behaviour comes from BaseViewModel.
 */
using Model;
using Common;

namespace ViewModel
{
    public class AnswerQuestionsViewModel : BaseViewModel
    {
        public AnswerQuestionsViewModel()
        {

        }
    }



}
