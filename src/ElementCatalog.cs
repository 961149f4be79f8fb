/// <summary>
/// Builds a fixed table of Element records when an instance is created, and lets other code read or
/// replace that table as a whole. The constructor calls CreateDefaultArrayStructures, which looks
/// up every string through ResourceStrings.GetString and builds the entries, mostly through
/// CreateArrayStructure, into one array stored in arrayStructures. GetElements and SetElements hand
/// out and swap that array by reference, so the catalog, its callers and any array passed in all
/// share the same slots. A static Messages list sits beside this per-instance state and is shared
/// by every instance.
/// </summary>
internal sealed class ElementCatalog
{
    /// <summary>
    /// Building the default table is the only work done here. Each new instance therefore repeats
    /// the full set of GetString lookups and gets its own new Element objects, since nothing in
    /// this class is cached between instances. If any lookup or Element constructor throws, the
    /// exception leaves the constructor and no instance is produced.
    /// </summary>
    public ElementCatalog()
    {
        // Runs before any caller can reach GetElements. After a normal construction, GetElements
        // returns the default table, which is non-null, until SetElements stores something else.
        this.CreateDefaultArrayStructures();
    }

    /// <summary>
    /// Being static and initialized once with the type, this single list is shared by every
    /// ElementCatalog and by any other code that reaches it, and its contents outlive any one
    /// instance. Nothing in this class reads, adds to or clears it. List&lt;T&gt; has no
    /// synchronization of its own, so code that touches it from several threads must coordinate
    /// those calls itself.
    /// </summary>
    public static System.Collections.Generic.List<string> Messages = new System.Collections.Generic.List<string>();

    /// <summary>
    /// Returns whatever array the catalog holds at the moment of the call: the default table built
    /// in the constructor, or the last array given to SetElements. No copy is made, so this is a
    /// live view of the catalog's state rather than a snapshot.
    /// </summary>
    internal Element[] GetElements()
    {
        // Arrays are reference types, so the caller receives the same array object the catalog
        // keeps. Writing a new Element into a slot of the returned array changes what every later
        // GetElements call returns. A caller that needs its own copy must clone it. If SetElements
        // was last given null, null comes back here.
        return this.arrayStructures;
    }

    /// <summary>
    /// Replaces the whole table in one step; there is no way to add, remove or change a single
    /// entry through this class. The incoming array is kept as given, with no copy, no null check
    /// and no check of its length or contents, so an empty array or null becomes exactly what
    /// GetElements later returns.
    /// </summary>
    internal void SetElements(Element[] value)
    {
        // Only the reference is stored, so the caller keeps sharing the array with the catalog,
        // and later writes to its slots show through GetElements. The previous table, whether the
        // default or an earlier one, is dropped with no way back except building a new
        // ElementCatalog.
        this.arrayStructures = value;
    }

    /// <summary>
    /// Fills arrayStructures with the default table in the order the entries are listed, so an
    /// entry's index in the array matches its position in the initializer. Most entries go through
    /// CreateArrayStructure. Eleven are built directly with new Element, and those share one first
    /// argument, GetString(-1266345483). They use the same two label keys, -1266345533 and
    /// -1266345542, that the helper uses, so they have the same shape as a helper result. Entries
    /// are not merged or deduplicated, so argument sets that repeat in the list stay as separate
    /// elements.
    /// </summary>
    private void CreateDefaultArrayStructures()
    {
        // Joins four resource strings with Environment.NewLine, which gives three separators
        // between four parts. The separator depends on the platform the program runs on ("\r\n" on
        // Windows, "\n" elsewhere), so the length and bytes of the result vary by platform. With
        // parts A, B, C and D on Windows the result is A, CR LF, B, CR LF, C, CR LF, D. This
        // string fills the first three arguments of one CreateArrayStructure entry further down in
        // the table.
        string CPU_ALL_文件名_TXT =
            new System.Text.StringBuilder().Append(ResourceStrings.GetString(-1266337622))
            .Append(System.Environment.NewLine)
            .Append(ResourceStrings.GetString(-1266337636))
            .Append(System.Environment.NewLine)
            .Append(ResourceStrings.GetString(-1266337654))
            .Append(System.Environment.NewLine)
            .Append(ResourceStrings.GetString(-1266335883)).ToString();
        // Shares its first three parts and separators with the string above and differs only in
        // the last part, -1266335910 instead of -1266335883. In the entry that uses both strings,
        // this one becomes the second text item, the one paired with label key -1266345542, while
        // the other string supplies the name, the second Element argument and the first text item.
        // Editing any of the shared first three parts changes both strings alike.
        string CPU_文件名_TXT =
            new System.Text.StringBuilder().Append(ResourceStrings.GetString(-1266337622))
            .Append(System.Environment.NewLine)
            .Append(ResourceStrings.GetString(-1266337636))
            .Append(System.Environment.NewLine)
            .Append(ResourceStrings.GetString(-1266337654))
            .Append(System.Environment.NewLine)
            .Append(ResourceStrings.GetString(-1266335910)).ToString();
        // 数组结构--生成-开始
        this.arrayStructures = new Element[]
        {
            this.CreateArrayStructure(ResourceStrings.GetString(-1266335941), ResourceStrings.GetString(-1266335941), ResourceStrings.GetString(-1266335941), ResourceStrings.GetString(-1266335960)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266335984), ResourceStrings.GetString(-1266335984), ResourceStrings.GetString(-1266335984), ResourceStrings.GetString(-1266335748)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266335774), ResourceStrings.GetString(-1266335774), ResourceStrings.GetString(-1266335774), ResourceStrings.GetString(-1266335774)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266335797), ResourceStrings.GetString(-1266335797), ResourceStrings.GetString(-1266335797), ResourceStrings.GetString(-1266335817)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266335837), ResourceStrings.GetString(-1266335864), ResourceStrings.GetString(-1266336160), ResourceStrings.GetString(-1266336199)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266336236), ResourceStrings.GetString(-1266336050), ResourceStrings.GetString(-1266336050), ResourceStrings.GetString(-1266336423)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266336283), ResourceStrings.GetString(-1266336283), ResourceStrings.GetString(-1266336283), ResourceStrings.GetString(-1266336297)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266336314), ResourceStrings.GetString(-1266336314), ResourceStrings.GetString(-1266336314), ResourceStrings.GetString(-1266336325)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266336336), ResourceStrings.GetString(-1266336336), ResourceStrings.GetString(-1266336336), ResourceStrings.GetString(-1266336350)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266336364), ResourceStrings.GetString(-1266336364), ResourceStrings.GetString(-1266336364), ResourceStrings.GetString(-1266336376)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266336645), ResourceStrings.GetString(-1266336645), ResourceStrings.GetString(-1266336645), ResourceStrings.GetString(-1266336657)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266336670), ResourceStrings.GetString(-1266336670), ResourceStrings.GetString(-1266336670), ResourceStrings.GetString(-1266336691)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266336713), ResourceStrings.GetString(-1266336713), ResourceStrings.GetString(-1266336713), ResourceStrings.GetString(-1266336739)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266336514), ResourceStrings.GetString(-1266336514), ResourceStrings.GetString(-1266336514), ResourceStrings.GetString(-1266336526)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266336541), ResourceStrings.GetString(-1266336541), ResourceStrings.GetString(-1266336541), ResourceStrings.GetString(-1266336541)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266336563), ResourceStrings.GetString(-1266336563), ResourceStrings.GetString(-1266336563), ResourceStrings.GetString(-1266336563)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266336580), ResourceStrings.GetString(-1266336580), ResourceStrings.GetString(-1266336580), ResourceStrings.GetString(-1266336594)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266336609), ResourceStrings.GetString(-1266336609), ResourceStrings.GetString(-1266336609), ResourceStrings.GetString(-1266336622)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266336636), ResourceStrings.GetString(-1266336636), ResourceStrings.GetString(-1266336636), ResourceStrings.GetString(-1266338960)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266338981), ResourceStrings.GetString(-1266338981), ResourceStrings.GetString(-1266338981), ResourceStrings.GetString(-1266338999)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266339020), ResourceStrings.GetString(-1266339020), ResourceStrings.GetString(-1266339020), ResourceStrings.GetString(-1266339045)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266338817), ResourceStrings.GetString(-1266338817), ResourceStrings.GetString(-1266338817), ResourceStrings.GetString(-1266338832)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266338846), ResourceStrings.GetString(-1266338846), ResourceStrings.GetString(-1266338846), ResourceStrings.GetString(-1266338871)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266338898), ResourceStrings.GetString(-1266338898), ResourceStrings.GetString(-1266338898), ResourceStrings.GetString(-1266338913)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266338934), ResourceStrings.GetString(-1266338934), ResourceStrings.GetString(-1266338934), ResourceStrings.GetString(-1266339210)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266339232), ResourceStrings.GetString(-1266339232), ResourceStrings.GetString(-1266339232), ResourceStrings.GetString(-1266339251)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266339273), ResourceStrings.GetString(-1266339273), ResourceStrings.GetString(-1266339273), ResourceStrings.GetString(-1266339287)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266339302), ResourceStrings.GetString(-1266339302), ResourceStrings.GetString(-1266339302), ResourceStrings.GetString(-1266339328)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266339102), ResourceStrings.GetString(-1266339102), ResourceStrings.GetString(-1266339102), ResourceStrings.GetString(-1266339114)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266339135), ResourceStrings.GetString(-1266339135), ResourceStrings.GetString(-1266339135), ResourceStrings.GetString(-1266339174)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266339466), ResourceStrings.GetString(-1266339494), ResourceStrings.GetString(-1266339494), ResourceStrings.GetString(-1266339521)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266339542), ResourceStrings.GetString(-1266339542), ResourceStrings.GetString(-1266339542), ResourceStrings.GetString(-1266339567)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266339329), ResourceStrings.GetString(-1266339329), ResourceStrings.GetString(-1266339329), ResourceStrings.GetString(-1266339354)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266339380), ResourceStrings.GetString(-1266339380), ResourceStrings.GetString(-1266339380), ResourceStrings.GetString(-1266339408)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266339441), ResourceStrings.GetString(-1266339441), ResourceStrings.GetString(-1266339441), ResourceStrings.GetString(-1266339717)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266339736), ResourceStrings.GetString(-1266339736), ResourceStrings.GetString(-1266339736), ResourceStrings.GetString(-1266339755)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266339774), ResourceStrings.GetString(-1266339774), ResourceStrings.GetString(-1266339774), ResourceStrings.GetString(-1266339795)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266339818), ResourceStrings.GetString(-1266339818), ResourceStrings.GetString(-1266339818), ResourceStrings.GetString(-1266339835)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266339596), ResourceStrings.GetString(-1266337855), ResourceStrings.GetString(-1266338499), ResourceStrings.GetString(-1266338667)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266341165), ResourceStrings.GetString(-1266341165), ResourceStrings.GetString(-1266341586), ResourceStrings.GetString(-1266341782)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266341760), ResourceStrings.GetString(-1266340017), ResourceStrings.GetString(-1266340017), ResourceStrings.GetString(-1266339842)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266339965), ResourceStrings.GetString(-1266340264), ResourceStrings.GetString(-1266340264), ResourceStrings.GetString(-1266340343)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266340162), ResourceStrings.GetString(-1266340162), ResourceStrings.GetString(-1266340503), ResourceStrings.GetString(-1266340381)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266340804), ResourceStrings.GetString(-1266340851), ResourceStrings.GetString(-1266340851), ResourceStrings.GetString(-1266340638)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266340722), ResourceStrings.GetString(-1266340722), ResourceStrings.GetString(-1266340722), ResourceStrings.GetString(-1266343139)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266343022), ResourceStrings.GetString(-1266343022), ResourceStrings.GetString(-1266343022), ResourceStrings.GetString(-1266343318)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266343358), ResourceStrings.GetString(-1266343388), ResourceStrings.GetString(-1266343388), ResourceStrings.GetString(-1266343192)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266343250), ResourceStrings.GetString(-1266343250), ResourceStrings.GetString(-1266343250), ResourceStrings.GetString(-1266343261)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266343271), ResourceStrings.GetString(-1266343271), ResourceStrings.GetString(-1266343586), ResourceStrings.GetString(-1266343271)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266343661), ResourceStrings.GetString(-1266343661), ResourceStrings.GetString(-1266343661), ResourceStrings.GetString(-1266343434)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266343466), ResourceStrings.GetString(-1266343466), ResourceStrings.GetString(-1266343466), ResourceStrings.GetString(-1266343498)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266343522), ResourceStrings.GetString(-1266343522), ResourceStrings.GetString(-1266343522), ResourceStrings.GetString(-1266343522)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266343533), ResourceStrings.GetString(-1266343533), ResourceStrings.GetString(-1266343533), ResourceStrings.GetString(-1266343816)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266343842), ResourceStrings.GetString(-1266343842), ResourceStrings.GetString(-1266343842), ResourceStrings.GetString(-1266343842)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266343853), ResourceStrings.GetString(-1266343853), ResourceStrings.GetString(-1266343853), ResourceStrings.GetString(-1266343886)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266343916), ResourceStrings.GetString(-1266343916), ResourceStrings.GetString(-1266343916), ResourceStrings.GetString(-1266343916)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266343930), ResourceStrings.GetString(-1266343930), ResourceStrings.GetString(-1266343930), ResourceStrings.GetString(-1266343729)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266343798), ResourceStrings.GetString(-1266343798), ResourceStrings.GetString(-1266343798), ResourceStrings.GetString(-1266342020)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266342034), ResourceStrings.GetString(-1266342034), ResourceStrings.GetString(-1266342034), ResourceStrings.GetString(-1266342050)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266342065), ResourceStrings.GetString(-1266342065), ResourceStrings.GetString(-1266342065), ResourceStrings.GetString(-1266342085)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266342106), ResourceStrings.GetString(-1266342106), ResourceStrings.GetString(-1266342106), ResourceStrings.GetString(-1266342128)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266341892), ResourceStrings.GetString(-1266341892), ResourceStrings.GetString(-1266341892), ResourceStrings.GetString(-1266341915)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266341950), ResourceStrings.GetString(-1266341950), ResourceStrings.GetString(-1266341950), ResourceStrings.GetString(-1266341983)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266342013), ResourceStrings.GetString(-1266342013), ResourceStrings.GetString(-1266342013), ResourceStrings.GetString(-1266342280)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266342292), ResourceStrings.GetString(-1266342292), ResourceStrings.GetString(-1266342292), ResourceStrings.GetString(-1266342292)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266342306), ResourceStrings.GetString(-1266342306), ResourceStrings.GetString(-1266342306), ResourceStrings.GetString(-1266342322)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266342338), ResourceStrings.GetString(-1266342338), ResourceStrings.GetString(-1266342338), ResourceStrings.GetString(-1266342352)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266342367), ResourceStrings.GetString(-1266342367), ResourceStrings.GetString(-1266342367), ResourceStrings.GetString(-1266342220)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266342608), ResourceStrings.GetString(-1266342608), ResourceStrings.GetString(-1266342608), ResourceStrings.GetString(-1266342655)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266342459), ResourceStrings.GetString(-1266342459), ResourceStrings.GetString(-1266342459), ResourceStrings.GetString(-1266342865)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266342773), ResourceStrings.GetString(-1266342773), ResourceStrings.GetString(-1266342773), ResourceStrings.GetString(-1266345122)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266345185), ResourceStrings.GetString(-1266344983), ResourceStrings.GetString(-1266344983), ResourceStrings.GetString(-1266345074)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266345430), ResourceStrings.GetString(-1266345430), ResourceStrings.GetString(-1266345430), ResourceStrings.GetString(-1266345459)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266345237), ResourceStrings.GetString(-1266345237), ResourceStrings.GetString(-1266345237), ResourceStrings.GetString(-1266345287)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266345344), ResourceStrings.GetString(-1266345344), ResourceStrings.GetString(-1266345344), ResourceStrings.GetString(-1266345666)),

            new Element(ResourceStrings.GetString(-1266345483), ResourceStrings.GetString(-1266345514), new LocalizedItem[]
            {
                new LocalizedItem(ResourceStrings.GetString(-1266345533), ResourceStrings.GetString(-1266345514)),
                new LocalizedItem(ResourceStrings.GetString(-1266345542), ResourceStrings.GetString(-1266345551))
            }),
            new Element(ResourceStrings.GetString(-1266345483), ResourceStrings.GetString(-1266345572), new LocalizedItem[]
            {
                new LocalizedItem(ResourceStrings.GetString(-1266345533), ResourceStrings.GetString(-1266345572)),
                new LocalizedItem(ResourceStrings.GetString(-1266345542), ResourceStrings.GetString(-1266345583))
            }),
            new Element(ResourceStrings.GetString(-1266345483), ResourceStrings.GetString(-1266345594), new LocalizedItem[]
            {
                new LocalizedItem(ResourceStrings.GetString(-1266345533), ResourceStrings.GetString(-1266345594)),
                new LocalizedItem(ResourceStrings.GetString(-1266345542), ResourceStrings.GetString(-1266345869))
            }),
            new Element(ResourceStrings.GetString(-1266345483), ResourceStrings.GetString(-1266345891), new LocalizedItem[]
            {
                new LocalizedItem(ResourceStrings.GetString(-1266345533), ResourceStrings.GetString(-1266345891)),
                new LocalizedItem(ResourceStrings.GetString(-1266345542), ResourceStrings.GetString(-1266345917))
            }),
            new Element(ResourceStrings.GetString(-1266345483), ResourceStrings.GetString(-1266345940), new LocalizedItem[]
            {
                new LocalizedItem(ResourceStrings.GetString(-1266345533), ResourceStrings.GetString(-1266345940)),
                new LocalizedItem(ResourceStrings.GetString(-1266345542), ResourceStrings.GetString(-1266345973))
            }),
            new Element(ResourceStrings.GetString(-1266345483), ResourceStrings.GetString(-1266345748), new LocalizedItem[]
            {
                new LocalizedItem(ResourceStrings.GetString(-1266345533), ResourceStrings.GetString(-1266345748)),
                new LocalizedItem(ResourceStrings.GetString(-1266345542), ResourceStrings.GetString(-1266345788))
            }),
            new Element(ResourceStrings.GetString(-1266345483), ResourceStrings.GetString(-1266345835), new LocalizedItem[]
            {
                new LocalizedItem(ResourceStrings.GetString(-1266345533), ResourceStrings.GetString(-1266345835)),
                new LocalizedItem(ResourceStrings.GetString(-1266345542), ResourceStrings.GetString(-1266344082))
            }),
            new Element(ResourceStrings.GetString(-1266345483), ResourceStrings.GetString(-1266344121), new LocalizedItem[]
            {
                new LocalizedItem(ResourceStrings.GetString(-1266345533), ResourceStrings.GetString(-1266344169)),
                new LocalizedItem(ResourceStrings.GetString(-1266345542), ResourceStrings.GetString(-1266343959))
            }),
            new Element(ResourceStrings.GetString(-1266345483), ResourceStrings.GetString(-1266344010), new LocalizedItem[]
            {
                new LocalizedItem(ResourceStrings.GetString(-1266345533), ResourceStrings.GetString(-1266344062)),
                new LocalizedItem(ResourceStrings.GetString(-1266345542), ResourceStrings.GetString(-1266344368))
            }),
            new Element(ResourceStrings.GetString(-1266345483), ResourceStrings.GetString(-1266344424), new LocalizedItem[]
            {
                new LocalizedItem(ResourceStrings.GetString(-1266345533), ResourceStrings.GetString(-1266344424)),
                new LocalizedItem(ResourceStrings.GetString(-1266345542), ResourceStrings.GetString(-1266344233))
            }),
            new Element(ResourceStrings.GetString(-1266345483), ResourceStrings.GetString(-1266344307), new LocalizedItem[]
            {
                new LocalizedItem(ResourceStrings.GetString(-1266345533), ResourceStrings.GetString(-1266344307)),
                new LocalizedItem(ResourceStrings.GetString(-1266345542), ResourceStrings.GetString(-1266344595))
            }),

            this.CreateArrayStructure(ResourceStrings.GetString(-1266344626), ResourceStrings.GetString(-1266344626), ResourceStrings.GetString(-1266344626), ResourceStrings.GetString(-1266344673)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266344465), ResourceStrings.GetString(-1266344465), ResourceStrings.GetString(-1266344465), ResourceStrings.GetString(-1266344479)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266344492), ResourceStrings.GetString(-1266344492), ResourceStrings.GetString(-1266344492), ResourceStrings.GetString(-1266344516)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266344545), ResourceStrings.GetString(-1266344545), ResourceStrings.GetString(-1266344545), ResourceStrings.GetString(-1266344566)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266344845), ResourceStrings.GetString(-1266344845), ResourceStrings.GetString(-1266344845), ResourceStrings.GetString(-1266344845)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266344854), ResourceStrings.GetString(-1266344854), ResourceStrings.GetString(-1266344854), ResourceStrings.GetString(-1266344867)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266344883), ResourceStrings.GetString(-1266344883), ResourceStrings.GetString(-1266344883), ResourceStrings.GetString(-1266344903)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266344921), ResourceStrings.GetString(-1266344921), ResourceStrings.GetString(-1266344921), ResourceStrings.GetString(-1266344940)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266344959), ResourceStrings.GetString(-1266344959), ResourceStrings.GetString(-1266344959), ResourceStrings.GetString(-1266344719)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266344734), ResourceStrings.GetString(-1266344734), ResourceStrings.GetString(-1266344734), ResourceStrings.GetString(-1266344734)),

            this.CreateArrayStructure(CPU_ALL_文件名_TXT, CPU_ALL_文件名_TXT, CPU_ALL_文件名_TXT, CPU_文件名_TXT),

            this.CreateArrayStructure(ResourceStrings.GetString(-1266344755), ResourceStrings.GetString(-1266344755), ResourceStrings.GetString(-1266344755), ResourceStrings.GetString(-1266344780)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266344804), ResourceStrings.GetString(-1266344804), ResourceStrings.GetString(-1266344804), ResourceStrings.GetString(-1266347144)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266347164), ResourceStrings.GetString(-1266347164), ResourceStrings.GetString(-1266347164), ResourceStrings.GetString(-1266347194)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266347207), ResourceStrings.GetString(-1266347207), ResourceStrings.GetString(-1266347207), ResourceStrings.GetString(-1266347225)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266347242), ResourceStrings.GetString(-1266347242), ResourceStrings.GetString(-1266347242), ResourceStrings.GetString(-1266347013)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266347045), ResourceStrings.GetString(-1266347045), ResourceStrings.GetString(-1266347045), ResourceStrings.GetString(-1266347070)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266347089), ResourceStrings.GetString(-1266347089), ResourceStrings.GetString(-1266347089), ResourceStrings.GetString(-1266347089)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266347101), ResourceStrings.GetString(-1266347101), ResourceStrings.GetString(-1266347101), ResourceStrings.GetString(-1266347121)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266347396), ResourceStrings.GetString(-1266347396), ResourceStrings.GetString(-1266347396), ResourceStrings.GetString(-1266347416)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266347436), ResourceStrings.GetString(-1266347436), ResourceStrings.GetString(-1266347436), ResourceStrings.GetString(-1266347467)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266347494), ResourceStrings.GetString(-1266347494), ResourceStrings.GetString(-1266347494), ResourceStrings.GetString(-1266347273)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266347306), ResourceStrings.GetString(-1266347306), ResourceStrings.GetString(-1266347306), ResourceStrings.GetString(-1266347325)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266347343), ResourceStrings.GetString(-1266347343), ResourceStrings.GetString(-1266347343), ResourceStrings.GetString(-1266347359)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266347381), ResourceStrings.GetString(-1266347669), ResourceStrings.GetString(-1266347669), ResourceStrings.GetString(-1266347690)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266347710), ResourceStrings.GetString(-1266347396), ResourceStrings.GetString(-1266347396), ResourceStrings.GetString(-1266347416)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266347737), ResourceStrings.GetString(-1266347436), ResourceStrings.GetString(-1266347436), ResourceStrings.GetString(-1266347769)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266347541), ResourceStrings.GetString(-1266347343), ResourceStrings.GetString(-1266347343), ResourceStrings.GetString(-1266347584)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266347601), ResourceStrings.GetString(-1266347494), ResourceStrings.GetString(-1266347494), ResourceStrings.GetString(-1266347273)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266347637), ResourceStrings.GetString(-1266344755), ResourceStrings.GetString(-1266344755), ResourceStrings.GetString(-1266344780)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266347924), ResourceStrings.GetString(-1266347954), ResourceStrings.GetString(-1266347954), ResourceStrings.GetString(-1266348000)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266347810), ResourceStrings.GetString(-1266345344), ResourceStrings.GetString(-1266345344), ResourceStrings.GetString(-1266345666)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266347844), ResourceStrings.GetString(-1266347884), ResourceStrings.GetString(-1266346165), ResourceStrings.GetString(-1266345989)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266346076), ResourceStrings.GetString(-1266346076), ResourceStrings.GetString(-1266346076), ResourceStrings.GetString(-1266346401)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266346482), ResourceStrings.GetString(-1266346278), ResourceStrings.GetString(-1266346278), ResourceStrings.GetString(-1266346354)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266346683), ResourceStrings.GetString(-1266346734), ResourceStrings.GetString(-1266346734), ResourceStrings.GetString(-1266346537)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266346598), ResourceStrings.GetString(-1266346896), ResourceStrings.GetString(-1266346896), ResourceStrings.GetString(-1266346944)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266346993), ResourceStrings.GetString(-1266346780), ResourceStrings.GetString(-1266346780), ResourceStrings.GetString(-1266346844)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266349216), ResourceStrings.GetString(-1266349216), ResourceStrings.GetString(-1266349216), ResourceStrings.GetString(-1266349216)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266349229), ResourceStrings.GetString(-1266349229), ResourceStrings.GetString(-1266349229), ResourceStrings.GetString(-1266349246)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266349266), ResourceStrings.GetString(-1266349266), ResourceStrings.GetString(-1266349266), ResourceStrings.GetString(-1266349283)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266349304), ResourceStrings.GetString(-1266349063), ResourceStrings.GetString(-1266349063), ResourceStrings.GetString(-1266349091)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266349118), ResourceStrings.GetString(-1266349118), ResourceStrings.GetString(-1266349468), ResourceStrings.GetString(-1266349564)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266349420), ResourceStrings.GetString(-1266349420), ResourceStrings.GetString(-1266349420), ResourceStrings.GetString(-1266349731)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266349795), ResourceStrings.GetString(-1266349795), ResourceStrings.GetString(-1266349795), ResourceStrings.GetString(-1266349821)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266349592), ResourceStrings.GetString(-1266349592), ResourceStrings.GetString(-1266349592), ResourceStrings.GetString(-1266349652)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266349980), ResourceStrings.GetString(-1266349980), ResourceStrings.GetString(-1266349980), ResourceStrings.GetString(-1266350033)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266349835), ResourceStrings.GetString(-1266349835), ResourceStrings.GetString(-1266349835), ResourceStrings.GetString(-1266349943)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266348286), ResourceStrings.GetString(-1266348286), ResourceStrings.GetString(-1266348286), ResourceStrings.GetString(-1266348141)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266342367), ResourceStrings.GetString(-1266342367), ResourceStrings.GetString(-1266348533), ResourceStrings.GetString(-1266348386)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266348757), ResourceStrings.GetString(-1266348757), ResourceStrings.GetString(-1266348757), ResourceStrings.GetString(-1266348772)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266348786), ResourceStrings.GetString(-1266348786), ResourceStrings.GetString(-1266348786), ResourceStrings.GetString(-1266348545)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266348561), ResourceStrings.GetString(-1266348561), ResourceStrings.GetString(-1266348561), ResourceStrings.GetString(-1266348577)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266348596), ResourceStrings.GetString(-1266348596), ResourceStrings.GetString(-1266348596), ResourceStrings.GetString(-1266348612)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266348628), ResourceStrings.GetString(-1266348628), ResourceStrings.GetString(-1266348628), ResourceStrings.GetString(-1266348639)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266348652), ResourceStrings.GetString(-1266348652), ResourceStrings.GetString(-1266348652), ResourceStrings.GetString(-1266349004)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266348850), ResourceStrings.GetString(-1266348850), ResourceStrings.GetString(-1266348850), ResourceStrings.GetString(-1266351296)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266351206), ResourceStrings.GetString(-1266351206), ResourceStrings.GetString(-1266351206), ResourceStrings.GetString(-1266351614)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266351780), ResourceStrings.GetString(-1266351780), ResourceStrings.GetString(-1266351780), ResourceStrings.GetString(-1266351662)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266352092), ResourceStrings.GetString(-1266352092), ResourceStrings.GetString(-1266352092), ResourceStrings.GetString(-1266351900)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266351961), ResourceStrings.GetString(-1266351961), ResourceStrings.GetString(-1266351961), ResourceStrings.GetString(-1266351995)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266350243), ResourceStrings.GetString(-1266350243), ResourceStrings.GetString(-1266350243), ResourceStrings.GetString(-1266350274)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266350311), ResourceStrings.GetString(-1266350311), ResourceStrings.GetString(-1266350311), ResourceStrings.GetString(-1266350135)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266350471), ResourceStrings.GetString(-1266350471), ResourceStrings.GetString(-1266350471), ResourceStrings.GetString(-1266350501)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266350537), ResourceStrings.GetString(-1266350537), ResourceStrings.GetString(-1266350537), ResourceStrings.GetString(-1266350576)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266350369), ResourceStrings.GetString(-1266350369), ResourceStrings.GetString(-1266350369), ResourceStrings.GetString(-1266350401)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266350443), ResourceStrings.GetString(-1266350443), ResourceStrings.GetString(-1266350443), ResourceStrings.GetString(-1266350730)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266350771), ResourceStrings.GetString(-1266350771), ResourceStrings.GetString(-1266350771), ResourceStrings.GetString(-1266350803)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266350829), ResourceStrings.GetString(-1266350829), ResourceStrings.GetString(-1266350829), ResourceStrings.GetString(-1266350605)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266350642), ResourceStrings.GetString(-1266350642), ResourceStrings.GetString(-1266350642), ResourceStrings.GetString(-1266350689)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266350996), ResourceStrings.GetString(-1266350996), ResourceStrings.GetString(-1266350996), ResourceStrings.GetString(-1266351033)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266351090), ResourceStrings.GetString(-1266351090), ResourceStrings.GetString(-1266351090), ResourceStrings.GetString(-1266350927)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266320594), ResourceStrings.GetString(-1266320594), ResourceStrings.GetString(-1266320594), ResourceStrings.GetString(-1266320637)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266320450), ResourceStrings.GetString(-1266320450), ResourceStrings.GetString(-1266320450), ResourceStrings.GetString(-1266320480)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266320775), ResourceStrings.GetString(-1266320775), ResourceStrings.GetString(-1266320775), ResourceStrings.GetString(-1266320835)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266320657), ResourceStrings.GetString(-1266320657), ResourceStrings.GetString(-1266320657), ResourceStrings.GetString(-1266320713)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266321028), ResourceStrings.GetString(-1266321028), ResourceStrings.GetString(-1266321028), ResourceStrings.GetString(-1266321084)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266321143), ResourceStrings.GetString(-1266321143), ResourceStrings.GetString(-1266321143), ResourceStrings.GetString(-1266320958)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266321308), ResourceStrings.GetString(-1266321308), ResourceStrings.GetString(-1266321308), ResourceStrings.GetString(-1266321334)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266321366), ResourceStrings.GetString(-1266321366), ResourceStrings.GetString(-1266321366), ResourceStrings.GetString(-1266321405)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266321203), ResourceStrings.GetString(-1266321203), ResourceStrings.GetString(-1266321203), ResourceStrings.GetString(-1266321276)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266319585), ResourceStrings.GetString(-1266319585), ResourceStrings.GetString(-1266319585), ResourceStrings.GetString(-1266319361)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266319404), ResourceStrings.GetString(-1266319404), ResourceStrings.GetString(-1266319404), ResourceStrings.GetString(-1266319427)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266319450), ResourceStrings.GetString(-1266319450), ResourceStrings.GetString(-1266319450), ResourceStrings.GetString(-1266319764)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266319829), ResourceStrings.GetString(-1266319829), ResourceStrings.GetString(-1266319829), ResourceStrings.GetString(-1266319620)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266319670), ResourceStrings.GetString(-1266319670), ResourceStrings.GetString(-1266319670), ResourceStrings.GetString(-1266319739)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266320070), ResourceStrings.GetString(-1266320070), ResourceStrings.GetString(-1266320070), ResourceStrings.GetString(-1266319873)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266319944), ResourceStrings.GetString(-1266319944), ResourceStrings.GetString(-1266319944), ResourceStrings.GetString(-1266319965)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266343798), ResourceStrings.GetString(-1266343798), ResourceStrings.GetString(-1266343798), ResourceStrings.GetString(-1266342020)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266319983), ResourceStrings.GetString(-1266319983), ResourceStrings.GetString(-1266319983), ResourceStrings.GetString(-1266319995)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266320262), ResourceStrings.GetString(-1266320262), ResourceStrings.GetString(-1266320262), ResourceStrings.GetString(-1266320324)),
            this.CreateArrayStructure(ResourceStrings.GetString(-1266320134), ResourceStrings.GetString(-1266320134), ResourceStrings.GetString(-1266320134), ResourceStrings.GetString(-1266320194))
        };

        // 数组结构--生成-结束
        return;
    }

    /// <summary>
    /// Builds one table entry from four strings. arrayName becomes Element's first argument and
    /// arrayName_FromCPU its second. The other two strings go into the two-item texts array. Many
    /// calls pass the same string for the first three arguments, for example
    /// CreateArrayStructure(s1, s1, s1, s2), which yields Element(s1, s1, [(k1, s1), (k2, s2)]).
    /// When all four arguments are equal, both text items carry the name as well. Arguments are
    /// used as given, with no null or empty check.
    /// </summary>
    private Element CreateArrayStructure(string arrayName, string arrayName_FromCPU, string arrayName_FromPC, string arrayName_FromUser)
    {
        // Exactly two slots, and their order carries meaning: index 0 always pairs label key
        // -1266345533 with arrayName_FromPC, and index 1 pairs label key -1266345542 with
        // arrayName_FromUser. A new array is made on each call, so no two Elements built here
        // share a texts array, and a change to one entry's texts cannot reach another entry.
        LocalizedItem[] texts = new LocalizedItem[2];
        // The label is looked up again on every call rather than once per catalog, so it costs one
        // GetString call per entry. The eleven entries built directly in
        // CreateDefaultArrayStructures use this same key in the same position.
        texts[0] = new LocalizedItem(ResourceStrings.GetString(-1266345533), arrayName_FromPC);
        // This slot always gets the fourth argument. That is the only place where entries such as
        // the multi-line one, built from the two joined strings, differ from their name.
        texts[1] = new LocalizedItem(ResourceStrings.GetString(-1266345542), arrayName_FromUser);
        // arrayName_FromCPU goes to Element's second parameter and does not appear in texts. So an
        // entry whose second argument differs from its first, such as the one built from
        // -1266347710 with -1266347396 and -1266347416, keeps both values. That entry shares its
        // second argument and texts with the earlier entry whose first argument is -1266347396,
        // and differs from it only in the first argument.
        return new Element(arrayName, arrayName_FromCPU, texts);
    }

    /// <summary>
    /// Holds the current table. It is set by CreateDefaultArrayStructures in the constructor and
    /// replaced only by SetElements. It is assigned only after the whole array initializer has been
    /// evaluated, so a failed lookup during construction never leaves a partly filled table behind.
    /// </summary>
    private Element[] arrayStructures;
}
