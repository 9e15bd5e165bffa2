/*
 * Contract for a wizard stage: finalize, optionally validating, and a title.
 */
namespace BuilderWizard
{
    interface IWizardStageControl
    {
        bool FinalizeStage(bool validate);
        string StageTitle { get; }
    }
}
