/*
 * Base for animations that drive one named property on one target object: each subclass reports
 * the property's type and computes values from a clock, while the storyboard, target object and
 * property name are plain references assigned through Set.
 */
using ObsaLix.Core.Devices.CustomTypeConverters;
using System;
using System.Linq.Expressions;

namespace ObsaLix.Core.Model.Animations
{
	public abstract class AnimationTimeline : Timeline
	{	
		private Storyboard _storyboard;
		[InternalOnlyProperty]
		public Storyboard Storyboard
		{
			get { return _storyboard; }
			set { Set(ref _storyboard, value); }
		}
		
		private object _targetObject;
		[InternalOnlyProperty]
		[PropertyTypeConverter(typeof(ReferencedObjectTypeConverter))]
		public object TargetObject
		{
			get { return _targetObject; }
			set { Set(ref _targetObject, value); }
		}

		private string _targetProperty = NULL;
		[InternalOnlyProperty]
		public string TargetProperty
		{
			get { return _targetProperty; }
			set { Set(ref _targetProperty, value); }
		}

		public abstract Type TargetPropertyType { get; }
	}
}
