// The device, socket and timer tests measure time; run them one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
