namespace Alvario.Infrastructure
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.ComponentModel;
	using System.Linq.Expressions;

	[SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1600:ElementsMustBeDocumented", Justification = "Reviewed.")]
	public class ViewModelBase : INotifyPropertyChanged
	{
		/// <summary>
		/// Occurs when when a property is changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Invoke when a property has been changed.
		/// </summary>
		/// <param name="propName">Name of changed property.</param>
		protected virtual void RaisePropertyChanged(string propName)
		{
			// Copying the handler first means a subscriber removed on another thread between the
			// null check and the call cannot cause a null reference.
			PropertyChangedEventHandler eventHandler = PropertyChanged;
			if (eventHandler != null)
				eventHandler(this, new PropertyChangedEventArgs(propName));
		}

		/// <summary>
		/// Invoke when a property has been changed; the name is taken from the expression, e.g. () => Name.
		/// </summary>
		protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
		{
			RaisePropertyChanged(((MemberExpression)propertyExpression.Body).Member.Name);
		}
	}
}
