/*
 * Switches a templated control between two visual states of one group, driven by the boolean
 * IsActive dependency property. Every change of IsActive goes through UpdateState, which picks the
 * matching GoTo method. Until the first OnApplyTemplate call these actions are queued in
 * _pendingActions instead of run, because the template's states do not exist yet. OnApplyTemplate
 * then replays the queue in order and clears it, and later changes apply at once.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace App.Views
{
    [TemplateVisualState(GroupName = "ActiveStates", Name = "Active")]
    [TemplateVisualState(GroupName = "ActiveStates", Name = "Inactive")]
    public sealed partial class ActiveStateControl : Control
    {
        public static readonly DependencyProperty IsActiveProperty;

        /// <summary>
        /// Non-null only before the first template is applied; null means a state change can run
        /// immediately.
        /// </summary>
        private List<Action> _pendingActions = new List<Action>();

        static ActiveStateControl()
        {
            // Default is true, and the change callback fires only on an actual change, so the
            // initial state comes from OnApplyTemplate.
            IsActiveProperty = DependencyProperty.Register(ResourceStrings.md(1161740511), typeof(bool), typeof(ActiveStateControl), new PropertyMetadata(true, OnIsActiveChanged));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ActiveStateControl), new FrameworkPropertyMetadata(typeof(ActiveStateControl)));
        }

        public ActiveStateControl()
        {
            InitializeComponent();
        }

        private static void OnIsActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ActiveStateControl control = d as ActiveStateControl;
            if (control != null)
            {
                control.UpdateState();
            }
        }

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        private void UpdateState()
        {
            Action action;
            if (IsActive)
            {
                action = GoToActiveState;
            }
            else
            {
                action = GoToInactiveState;
            }

            if (_pendingActions != null)
            {
                _pendingActions.Add(action);
            }
            else
            {
                action();
            }
        }

        public override void OnApplyTemplate()
        {
            // Queues the current state last so the replay ends on it. For example, false then true
            // before templating runs Inactive, Active, Active.
            UpdateState();
            base.OnApplyTemplate();
            if (_pendingActions != null)
            {
                foreach (Action action in _pendingActions)
                {
                    action();
                }
            }
            _pendingActions = null;
        }

        private void GoToActiveState()
        {
            VisualStateManager.GoToState(this, ResourceStrings.md(1161740420), true);
        }

        private void GoToInactiveState()
        {
            VisualStateManager.GoToState(this, ResourceStrings.md(1161740425), true);
        }
    }
}
