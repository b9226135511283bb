using System;
using System.Collections.Generic;

namespace Avalonia.Diagnostics.ViewModels
{
    /// <summary>
    /// What ResourceDetailsView shows of one resource: a title and hint, its size figures, and its
    /// properties with a filter and the selected property.
    /// </summary>
    internal class ResourceDetailsViewModel
    {
        public string Title { get; set; }

        public string Hint { get; set; }

        public IReadOnlyList<ResourceDetailItem> SharedSizes { get; set; } = Array.Empty<ResourceDetailItem>();

        public FilterViewModel Filter { get; } = new FilterViewModel();

        public IReadOnlyList<PropertyViewModel> Details { get; set; } = Array.Empty<PropertyViewModel>();

        public bool DetailsExist => Details.Count > 0;

        public PropertyViewModel SelectedItem { get; set; }
    }
}
