/*
 * Serves as the base for model-specific configuration editors. For a new configuration, Start
 * creates it from the factory and wraps each slot in a SlotViewModel. It then lets the subclass
 * prune cards, collects the subclass's rules and applies them. Rules are evaluated against the
 * highest-numbered input slot among the slots not excluded from rules. Every rule whose
 * AllowedInputs covers that number adds categories to each such slot. Accepted completes the
 * factory and then runs the OnAccepted hook.
 */
using MvvmCross.Core.ViewModels;
using ObsaLix.Core.Model;
using ObsaLix.Core.Configurations;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using ObsaLix.Core.Extensions;
using System.Linq;
using ObsaLix.Core.Providers;

namespace ObsaLix.Core.ViewModels.ConfigurationEditor
{
    public abstract class RuledBasedConfigurationViewModel : BaseViewModel, IConfigurationViewModel
    {
        ObservableCollection<SlotViewModel> _slotViewModels = new ObservableCollection<SlotViewModel>();

        IConfiguration _configuration;
        protected List<BackPlaneRule> _rules = new List<BackPlaneRule>();

        BackPlaneRule _currentBackPlaneRule;

        abstract protected void OnCreateRules();

        public string Name => string.Format("{0} ({1})",Configuration?.SystemSettings?.Model_Number, Configuration?.SystemSettings?.Model_Name);

        public IConfigurationFactory ConfigurationFactory { get; set; }
        public bool IsNewConfig { get; set; } = true;

        public IConfiguration Configuration
        {
            get { return _configuration; }
            set
            {
                _configuration = value;
                RaisePropertyChanged(() => Configuration);
                RaisePropertyChanged(() => Name);
            }
        }

        public ObservableCollection<SlotViewModel> SlotViewModels
        {
            get { return _slotViewModels; }
            set
            {
                _slotViewModels = value;
                RaisePropertyChanged(() => SlotViewModels);
            }
        }

        public IEnumerable<SlotViewModel> SlotViewModelsWithRules => SlotViewModels.Where(s => !s.ExcludedFromRules);

        public List<BackPlaneRule> Rules
        {
            get { return _rules; }
            set { _rules = value; }
        }

        public BackPlaneRule CurrentBackPlaneRule
        {
            get { return _currentBackPlaneRule; }
            set
            {
                _currentBackPlaneRule = value;
                RaisePropertyChanged(() => CurrentBackPlaneRule);
            }
        }

        public override void Start()
        {
            if(IsNewConfig)
            {
                // When IsNewConfig is false, Configuration must already be set before Start, or
                // the loop below throws.
                Configuration = ConfigurationFactory.Create();
            }

            foreach (var item in Configuration.Slots)
            {
                var v = ObjectCreator.CreateAndStart<SlotViewModel>(new { Slot = item, IsNewConfig });
                SlotViewModels.Add(v);
            }
            // Pruning runs before OnCreateRules, whose overrides may then replace the card lists
            // of specific slots. CreateRules must also precede ApplyRules, which needs a non-empty
            // rule list.
            AfterPolulateViewModels();
            CreateRules();
            ApplyRules();
        }

        protected virtual void AfterPolulateViewModels() { }

        protected void CreateRules()
        {
            OnCreateRules();
            // First throws if OnCreateRules added no rule.
            CurrentBackPlaneRule = _rules.First();
        }

        public void ApplyRules()
        {
            OnApplyRules();
        }

        virtual protected void OnApplyRules()
        {
            // Takes the last input-card slot in collection order; with no input card, the number
            // used is 0.
            var inputs = SlotViewModelsWithRules.LastOrDefault(s => s.Card is InputCard);
            int highestInputSlotNumber = inputs != null ? inputs.Number : 0;

            // With the C3510's single rule (AllowedInputs 6), an input in slot 4 matches it. An
            // input in slot 8 matches nothing, and DefaultIfEmpty falls back to the last rule.
            CurrentBackPlaneRule = _rules.Where(r => highestInputSlotNumber <= r.AllowedInputs).DefaultIfEmpty(_rules.Last()).First();
            var allowed = _rules.Where(r => highestInputSlotNumber <= r.AllowedInputs).DefaultIfEmpty(_rules.Last());
            // Max throws when every slot is excluded from rules.
            int max = SlotViewModelsWithRules.Max(s => s.Number);

            foreach (var svm in SlotViewModelsWithRules)
            {
                // Categories are rebuilt from None on each pass, so an earlier result never
                // carries over.
                AllowedCardCategory allowedCategories = AllowedCardCategory.None;

                foreach (var r in allowed)
                {
                    r.ApplyRule(ref allowedCategories, max, svm.Number);
                }

                svm.AllowedCardCategories = allowedCategories;
            }
        }

        protected virtual void OnAccepted()
        {}

        public void Accepted()
        {
            // The factory is completed before the subclass hook runs.
            ConfigurationFactory.Complete();
            OnAccepted();
        }
    }
}
