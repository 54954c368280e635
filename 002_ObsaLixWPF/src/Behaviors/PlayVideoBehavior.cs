/*
 * Drives a MediaElement from two bindable values: VideoSource sets the media source, and Play
 * starts or stops it. Playback loops by restarting at zero when the media ends. Both change
 * callbacks do nothing until the behavior is attached, so OnAttached applies the current values at
 * that point.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace ObsaLix.WPF.Behaviors
{
	public class PlayVideoBehavior : Behavior<MediaElement>
	{
		public bool Play
		{
			get { return (bool)GetValue(PlayProperty); }
			set { SetValue(PlayProperty, value); }
		}

		public static readonly DependencyProperty PlayProperty =
			DependencyProperty.Register("Play", typeof(bool), typeof(PlayVideoBehavior),
				new PropertyMetadata(false, OnPlayChanged));

		private static void OnPlayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var host = d as PlayVideoBehavior;
			if (host == null || host.AssociatedObject == null)
				return;

			if (host.VideoSource == null)
				return;

			// Play changes made while VideoSource is null trigger nothing, and setting a source
			// later does not start playback by itself; only a later change of Play calls Play or
			// Stop.
			if ((bool)e.NewValue)
				host.AssociatedObject.Play();
			else 
				host.AssociatedObject.Stop();
		}

		public Uri VideoSource
		{
			get { return (Uri)GetValue(VideoSourceProperty); }
			set { SetValue(VideoSourceProperty, value); }
		}

		public static readonly DependencyProperty VideoSourceProperty =
			DependencyProperty.Register("VideoSource", typeof(Uri), typeof(PlayVideoBehavior),
				new PropertyMetadata(null, OnVideoSourceChanged));

		private static void OnVideoSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var host = d as PlayVideoBehavior;
			if (host == null)
				return;

			if (host.AssociatedObject == null)
				return;

			if (e.NewValue != null)
			{
				host.AssociatedObject.Source = (Uri) e.NewValue;
				// MediaElement obeys Play and Stop calls only in Manual mode, which is why every
				// source assignment here also sets it.
				host.AssociatedObject.LoadedBehavior = MediaState.Manual;
			}
			else
				host.AssociatedObject.Source = null;
		}

		protected override void OnAttached()
		{
			base.OnAttached();
			AssociatedObject.MediaEnded += MediaEnded;
			if (VideoSource != null)
			{
				AssociatedObject.Source = VideoSource;
				AssociatedObject.LoadedBehavior = MediaState.Manual;
				if (Play)
					AssociatedObject.Play();
			}
		}

		void MediaEnded(object sender, RoutedEventArgs e)
		{
			// Rewinding to zero and playing again makes the video loop without end.
			AssociatedObject.Position = new TimeSpan(0);
			AssociatedObject.Play();
		}

		protected override void OnDetaching()
		{
			AssociatedObject.MediaEnded -= MediaEnded;
			base.OnDetaching();
		}
	}
}
