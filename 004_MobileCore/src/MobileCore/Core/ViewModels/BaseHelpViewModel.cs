/*
 * Drives a paged help walkthrough. Subclasses register slides in AddSlides, and the constructor
 * shows the first slide. NextSlide copies the next slide's colour, image, title and message into
 * bindable properties, and on the last slide it calls ExitScreen instead.
 */
using ReactiveUI;
using System.Collections.Generic;
using System.Reactive.Linq;

namespace MobileCore.Core.ViewModels
{
	public abstract class BaseHelpViewModel : BaseViewModel
	{
		string backgroundColor;
		public string BackgroundColor
		{
			get { return backgroundColor; }
			private set { SetProperty(ref backgroundColor, value); }
		}

		string image;
		public string Image
		{
			get { return image; }
			private set { SetProperty(ref image, value); }
		}

		string title;
		public string Title
		{
			get { return title; }
			private set { SetProperty(ref title, value); }
		}

		string message;
		public string Message
		{
			get { return message; }
			private set { SetProperty(ref message, value); }
		}

		public List<HelpSlideModel> Slides { get; private set; } = new List<HelpSlideModel>();

		int numSlides;
		public int NumSlides
		{
			get { return numSlides; }
			private set { SetProperty(ref numSlides, value); }
		}

		int currentSlide;
		public int CurrentSlide
		{
			get { return currentSlide; }
			private set { SetProperty(ref currentSlide, value); }
		}

		readonly ObservableAsPropertyHelper<bool> isLastSlide;
		public bool IsLastSlide => isLastSlide.Value;

		public BaseHelpViewModel()
		{
			// With 3 slides, IsLastSlide turns true once CurrentSlide reaches 2, and NextSlide
			// then exits instead of advancing.
			isLastSlide = this
				.WhenAnyValue(
					x => x.CurrentSlide,
					x => x.NumSlides,
					(current, num) => current >= num - 1)
				.ToProperty(this, x => x.IsLastSlide);

			// The abstract AddSlides runs from the base constructor, before the subclass
			// constructor body, so overrides must not depend on fields set there. StartSlides then
			// indexes slide 0, so at least one slide must be added or it throws.
			AddSlides();
			StartSlides();

		}

		protected abstract void AddSlides();

		protected void AddSlide(string color, string image, string title, string message)
		{
			this.Slides.Add(new HelpSlideModel(color, image, title, message));
			this.NumSlides = this.Slides.Count;
		}

		public void NextSlide()
		{
			if (!this.IsLastSlide)
			{
				this.CurrentSlide += 1;
				this.SetSlide(this.CurrentSlide);
			}
			else
			{
				this.ExitScreen();
			}
		}

		void SetSlide(int index)
		{
			// Every Selected flag is cleared first, so exactly one slide is selected after the
			// call.
			foreach (var x in this.Slides)
			{
				x.Selected = false;
			}

			this.BackgroundColor = this.Slides[index].Color;
			this.Image = this.Slides[index].Image;
			this.Title = this.Slides[index].Title;
			this.Message = this.Slides[index].Message;
			this.Slides[index].Selected = true;
		}

		protected void StartSlides()
		{
			this.SetSlide(0);
		}
	}
}
