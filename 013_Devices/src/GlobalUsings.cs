// CommonHandlers is the namespace CommonTools.CommonHandlers; the files name its delegates as CommonHandlers.X
global using CommonHandlers = CommonTools.CommonHandlers;
